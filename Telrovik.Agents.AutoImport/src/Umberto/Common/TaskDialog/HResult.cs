/*
 * Names COM HRESULT codes. Failure codes have the high bit set, so unchecked casts store them as
 * negative ints.
 */
namespace Telrovik.Umberto.Common.TaskDialog
{
    internal enum HResult
    {
        Ok = 0x0000,
        False = 0x0001,
        InvalidArguments = unchecked((int)0x80070057),
        OutOfMemory = unchecked((int)0x8007000E),
        NoInterface = unchecked((int)0x80004002),
        Fail = unchecked((int)0x80004005),
        ElementNotFound = unchecked((int)0x80070490),
        TypeElementNotFound = unchecked((int)0x8002802B),
        NoObject = unchecked((int)0x800401E5),
        /// <summary>
        /// This is the bare Win32 number 1223. Canceled below carries the same number in its low
        /// bits (0x4C7), wrapped as a failure HRESULT.
        /// </summary>
        Win32ErrorCanceled = 1223,
        Canceled = unchecked((int)0x800704C7),
        ResourceInUse = unchecked((int)0x800700AA),
        AccessDenied = unchecked((int)0x80030005)
    }
}
