using System.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.SumColumn
{
    public partial class SumColumnSelectorWindow
    {
        /// <summary>
        /// Code-behind for the sum column dialog; its content is declared in the matching XAML
        /// file.
        /// </summary>
        public SumColumnSelectorWindow()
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
