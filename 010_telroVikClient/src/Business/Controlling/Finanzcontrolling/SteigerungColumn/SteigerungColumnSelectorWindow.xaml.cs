using System.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.SteigerungColumn
{
    public partial class SteigerungColumnSelectorWindow
    {
        /// <summary>
        /// Code-behind for the increase column dialog; its content is declared in the matching XAML
        /// file.
        /// </summary>
        public SteigerungColumnSelectorWindow()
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
