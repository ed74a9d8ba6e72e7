/*
 * Code-behind for the window type named by NotificationConfigurator's CorrespondingView attribute;
 * it only loads its XAML layout.
 */
using System.Windows;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.ToolWindows.NotificationConfiguration
{
    /// <summary>
    /// Interaction logic for NotificationConfiguratorWindow.xaml
    /// </summary>
    public partial class NotificationConfiguratorWindow : DialogWindow
    {
        public NotificationConfiguratorWindow()
        {
            InitializeComponent();
        }
    }
}
