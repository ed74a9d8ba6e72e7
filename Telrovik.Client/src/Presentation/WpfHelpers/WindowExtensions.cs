using System.Windows;
using System.Windows.Interop;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Presentation.WpfHelpers
{
    public static class WindowExtensions
    {
        /// <summary>
        /// Shows the task dialog in front of the window.
        /// </summary>
        public static TaskDialogResult ShowDialog(this Window owner, TaskDialog taskDialog)
        {
            taskDialog.OwnerWindowHandle = new WindowInteropHelper(owner).Handle;
            return taskDialog.Show();
        }
    }
}
