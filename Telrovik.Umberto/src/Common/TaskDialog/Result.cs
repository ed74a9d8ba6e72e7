/*
 * Results reuse the Button values, so a button casts straight to its result; CustomButtonClicked,
 * at 256, lies above all of them.
 */
namespace Telrovik.Umberto.Common.TaskDialog
{
    internal enum Result
    {
        None = 0,
        Ok = (int)Button.Ok,
        Yes = (int)Button.Yes,
        No = (int)Button.No,
        Cancel = (int)Button.Cancel,
        Retry = (int)Button.Retry,
        Close = (int)Button.Close,
        CustomButtonClicked = 256
    }
}
