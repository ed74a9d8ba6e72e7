/*
 * Button values are distinct powers of two, so they can be combined with bitwise OR.
 */
namespace Telrovik.Umberto.Common.TaskDialog
{
    internal enum Button
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Retry = 16,
        Close = 32
    }
}
