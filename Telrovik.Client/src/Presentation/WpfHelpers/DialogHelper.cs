/*
 * Changes a WPF window's native frame through Win32 calls on its handle. One extension sets the
 * modal-dialog frame style and clears the big and small icons. The other removes the minimize and
 * maximize boxes, adds the caption help button, and hooks the window's messages so that a click on
 * that button runs a callback. Both read the current style, change its bits and write it back,
 * then call SetWindowPos to apply the change. The handle must already exist, so they only work
 * after the window has its native source.
 */
using System.Windows.Interop;
using System;
using System.Windows;
using Telrovik.Client.Extensions;

namespace Telrovik.Client.Presentation.WpfHelpers
{
    static class DialogHelper
    {
        const uint WS_EX_CONTEXTHELP = 0x00000400;
        const uint WS_MINIMIZEBOX = 0x20000;
        const uint WS_MAXIMIZEBOX = 0x10000;
        const int GWL_STYLE = -16;
        const int GWL_EXSTYLE = -20;
        const int WS_EX_DLGMODALFRAME = 0x0001;
        const int SWP_NOSIZE = 0x0001;
        const int SWP_NOMOVE = 0x0002;
        const int SWP_NOZORDER = 0x0004;
        const int SWP_FRAMECHANGED = 0x0020;
        const uint WM_SETICON = 0x0080;
        const int WM_SYSCOMMAND = 0x112;
        const int SC_CONTEXTHELP = 0xF180;

        /// <summary>
        ///   WPF Does not support to hide the Icon of a Window, so we need to call the Win32 API to do this.
        /// </summary>
        /// <param name="window"></param>
        public static void RemoveIcon(this Window window)
        {
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            var extendedStyle = NativeMethods.GetWindowLong(hwnd, GWL_EXSTYLE);
            if(NativeMethods.SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_DLGMODALFRAME) == 0)
                throw new Exception("SetWindowLong ist fehlgeschlagen");
            // SWP_FRAMECHANGED makes the new frame style take effect, and the other flags keep the
            // window's position, size and Z order.
            NativeMethods.SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
            // A wParam of 1 selects the big icon and 0 the small icon, so these two calls clear
            // both.
            NativeMethods.SendMessage(hwnd, WM_SETICON, new IntPtr(1), IntPtr.Zero);
            NativeMethods.SendMessage(hwnd, WM_SETICON, IntPtr.Zero, IntPtr.Zero);
        }



        /// <summary>
        ///   WPF Does not support to add a Help button to a Window, so we need to call the Win32 API to do this.
        /// </summary>
        public static void AddHelpButton(this Window window, Action action)
        {
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            var style = NativeMethods.GetWindowLong(hwnd, GWL_STYLE);
            // Windows shows the help button only when neither box is present, so both box bits are
            // cleared. For example, 0x00CF0000 becomes 0x00CC0000.
            style &= ~(WS_MAXIMIZEBOX | WS_MINIMIZEBOX);
            if(NativeMethods.SetWindowLong(hwnd, GWL_STYLE, style) == 0)
                throw new Exception("SetWindowLong ist fehlgeschlagen");

            var extendedStyle = NativeMethods.GetWindowLong(hwnd, GWL_EXSTYLE);
            extendedStyle |= WS_EX_CONTEXTHELP;
            if(NativeMethods.SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle) == 0)
                throw new Exception("SetWindowLong ist fehlgeschlagen");

            NativeMethods.SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);

            ((HwndSource) PresentationSource.FromVisual(window)).AddHook(HookProc);

            System.IntPtr HookProc(System.IntPtr hwndParam, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
            {
                // The hook sees every message sent to the window. Setting handled stops WPF from
                // processing the help command any further.
                if(msg == WM_SYSCOMMAND)
                {
                    // Windows uses the low four bits of a system command value internally, so they
                    // are masked off before comparing.
                    if((((int) wParam) & 0xFFF0) == SC_CONTEXTHELP)
                    {
                        action();
                        handled = true;
                    }
                }

                return System.IntPtr.Zero;
            }
        }

    }
}
