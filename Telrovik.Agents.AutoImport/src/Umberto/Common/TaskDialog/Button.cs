/*
 * Each named value is a distinct power of two, so values can be combined bitwise.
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
