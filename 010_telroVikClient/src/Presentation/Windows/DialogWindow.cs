using System.Windows;

namespace Telrovik.Client.Presentation.Windows
{
    /// <summary>
    /// Base window of the dialogs; its data context is the corresponding <see cref="DialogViewModel"/>.
    /// </summary>
    public class DialogWindow : Window
    {
        public DialogWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
        }
    }
}
