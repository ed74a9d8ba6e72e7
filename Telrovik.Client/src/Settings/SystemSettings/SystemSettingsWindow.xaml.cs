/*
 * Code-behind for the settings dialog window. On its first size change it shrinks the window to
 * the screen's work area if the window is taller than that area. When the tab control loads, it
 * selects the first tab that is visible.
 */
using System.CodeDom.Compiler;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Settings.SystemSettings
{
    /// <summary>
    /// Interaktionslogik für SystemSettingsWindow.xaml
    /// </summary>
    public partial class SystemSettingsWindow : DialogWindow
    {
        public SystemSettingsWindow()
        {
            InitializeComponent();
            SizeChanged += SystemSettingsWindow_SizeChanged;
        }

        private void SystemSettingsWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The window switches to manual sizing, otherwise SizeToContent would grow it back. It
            // is then pinned to the top of the screen.
            if (e.NewSize.Height > SystemParameters.WorkArea.Height)
            {
                SizeToContent = SizeToContent.Manual;
                Height = SystemParameters.WorkArea.Height;
                Top = 0;
            }

            // The handler unsubscribes itself, so this check runs only on the first size change.
            SizeChanged -= SystemSettingsWindow_SizeChanged;
        }

        private void TabControl_Loaded(object sender, RoutedEventArgs e)
        {
            TabControl tabControl = (TabControl)sender;
            // If no tab is visible, FirstOrDefault returns null and nothing is selected.
            tabControl.SelectedItem = tabControl.Items.OfType<TabItem>().FirstOrDefault(b => b.IsVisible);
        }
    }
}
