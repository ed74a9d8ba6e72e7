/*
 * Apart from None, the icon values count down by one from 0xFFFF.
 */
namespace Telrovik.Umberto.Common.TaskDialog
{
    internal enum Icon
    {
        None = 0,
        Warning = 0xFFFF,
        Error = 0xFFFE,
        Information = 0xFFFD,
        Shield = 0xFFFC
    }
}
