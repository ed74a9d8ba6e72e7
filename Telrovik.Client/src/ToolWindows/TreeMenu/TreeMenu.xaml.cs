using System.Windows.Controls;
using System.Windows.Input;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    /// <summary>
    /// View of the main menu: quick search, favourites and the tree of entries; a double click
    /// opens an entry.
    /// </summary>
    public partial class TreeMenu : UserControl
    {
        public TreeMenu()
        {
            InitializeComponent();
            FavouritesControl.DataContext = new FavouritesViewModel(FavouritesManager.Instance.Favourites);
        }

        private void TreeViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e) => OpenOnDoubleClick(sender, e);

        /// <summary>
        /// Opens the selected entry of the menu or the favourites; the double click reaches the
        /// groups around it too.
        /// </summary>
        internal static async void OpenOnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is TreeViewItem item) || !item.IsSelected)
                return;
            e.Handled = true;
            if (item.DataContext is IFavouritesDragAndDropItem entry)
                await entry.OpenAsync(true);
        }
    }
}
