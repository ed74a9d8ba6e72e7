/*
 * Icon ids count down from ushort.MaxValue: Warning 65535, Error 65534, Information 65533 and
 * Shield 65532.
 */
namespace Telrovik.Umberto.Common.TaskDialog
{
    internal enum Icon : int
    {
        None = 0,
        Warning = ushort.MaxValue,
        Error = ushort.MaxValue - 1,
        Information = ushort.MaxValue - 2,
        Shield = ushort.MaxValue - 3
    }
}
