/*
 * Windows HRESULT values are stored as signed ints, so failure codes, which have the top bit set,
 * appear negative.
 */
namespace Telrovik.Umberto.Common.TaskDialog
{
    internal enum HResult
    {
        Ok = 0,
        False = 1,
        InvalidArguments = -2147024809,
        OutOfMemory = -2147024882,
        NoInterface = -2147467262,
        Fail = -2147467259,
        ElementNotFound = -2147023728,
        TypeElementNotFound = -2147319765,
        NoObject = -2147221019,

        /// <summary>
        /// This one is a plain Win32 error code rather than an HRESULT.
        /// </summary>
        Win32ErrorCanceled = 1223,
        Canceled = -2147023673,
        ResourceInUse = -2147024726,
        AccessDenied = -2147287035
    }
}
