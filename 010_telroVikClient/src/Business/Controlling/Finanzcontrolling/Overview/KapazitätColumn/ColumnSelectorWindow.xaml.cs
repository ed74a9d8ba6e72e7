using System.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.KapazitätColumn
{
    public partial class ColumnSelectorWindow
    {
        /// <summary>
        /// Code-behind for the capacity column dialog; its content is declared in the matching XAML
        /// file.
        /// </summary>
        public ColumnSelectorWindow()
        {
            InitializeComponent();
        }

        private void OnPlaceholderLinkClick(object sender, RoutedEventArgs e)
        {
            PlaceholderLink.ContextMenu.PlacementTarget = PlaceholderLink;
            PlaceholderLink.ContextMenu.IsOpen = true;
        }
    }
}
