/*
 * The values from Ok to Close match Button bit for bit. CustomButtonClicked at 256 sits above
 * every Button value.
 */
namespace Telrovik.Umberto.Common.TaskDialog
{
    internal enum Result
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Retry = 16,
        Close = 32,
        CustomButtonClicked = 256
    }
}
