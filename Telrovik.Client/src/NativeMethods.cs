/*
 * Declares P/Invoke signatures for functions in user32, winspool and netapi32, covering window
 * styles and position, window messages, the double click time, printer document properties and
 * domain membership. Callers pass raw Win32 handles and indices and handle the raw results
 * themselves.
 */
using System;
using System.Runtime.InteropServices;

namespace Telrovik.Client
{
    /// <summary>
    /// Windows API declarations of the client: window styles, double click time, printer
    /// properties and the domain the computer belongs to.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Join states that NetGetJoinInformation reports; the declaration order gives them the
        /// values 0 to 3.
        /// </summary>
        public enum NetJoinStatus
        {
            NetSetupUnknownStatus = 0,
            NetSetupUnjoined,
            NetSetupWorkgroupName,
            NetSetupDomainName
        }

        [DllImport("user32.dll")]
        public static extern uint GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hwnd, int index, uint newStyle);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, int flags);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern uint GetDoubleClickTime();

        /// <summary>
        /// DocumentProperties reads or changes a printer's DEVMODE: fMode selects the operation,
        /// and the input and output buffers are unmanaged memory supplied by the caller.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Unicode)]
        public static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);

        /// <summary>
        /// The domain or workgroup name comes back as an unmanaged buffer in domain, and status
        /// tells which kind of name it is.
        /// </summary>
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int NetGetJoinInformation(string server, out IntPtr domain, out NetJoinStatus status);
    }
}
