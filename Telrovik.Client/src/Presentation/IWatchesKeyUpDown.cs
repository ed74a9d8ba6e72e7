/*
 * Key handlers whose signatures match WPF's KeyEventHandler, so they can be wired directly to
 * KeyDown and KeyUp.
 */
using System.Windows.Input;

namespace Telrovik.Client.Presentation
{
    internal interface IWatchesKeyUpDown
    {
        void OnKeyDown(object sender, KeyEventArgs e);
        void OnKeyUp(object sender, KeyEventArgs e);
    }
}
