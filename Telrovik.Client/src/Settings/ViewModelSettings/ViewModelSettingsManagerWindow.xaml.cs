/*
 * Code-behind for a dialog window that only loads its XAML content and adds no logic of its own.
 */
using Telrovik.Client.Presentation.Windows;
using System.Windows;

namespace Telrovik.Client.Settings.ViewModelSettings
{
    /// <summary>
    /// Interaction logic for ViewModelSettingsManagerWindow.xaml
    /// </summary>
    public partial class ViewModelSettingsManagerWindow : DialogWindow
    {
        public ViewModelSettingsManagerWindow()
        {
            InitializeComponent();
        }
    }
}
