/*
 * Code-behind for a favourites tree view that commits group renames, either when the selection
 * changes or when Return is pressed in a group's text box, by passing the trimmed text through
 * DragDropHelper.GetNameOfNewTreeMenuItem and leaving edit mode. FavouriteList holds FavouriteItem
 * entries as a serializable type.
 */
namespace Telrovik.Client.ToolWindows.TreeMenu
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Threading;

  using Serialize.Linq.Nodes;

  /// <summary>Interaction logic for Favourites.xaml</summary>
  public partial class Favourites : UserControl
  {
    public Favourites()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Any top-level group still being renamed keeps its header text, normalised, once selection
    /// moves elsewhere; nested groups are not checked.
    /// </summary>
    private void FavouritesTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      foreach (TreeMenuGroup header in ((TreeView)sender).Items.OfType<TreeMenuGroup>())
      {
        if (header.IsInEditMode)
        {
          header.Header = DragDropHelper.GetNameOfNewTreeMenuItem(header.Header.Trim());
          header.IsInEditMode = false;
        }
      }
    }

    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
      if (sender is TextBox tb)
      {
        if (tb != null)
        {
          if (e.Key == Key.Return ||
              e.Key == Key.Return)
          {
            // The cast requires the text box's DataContext to be a TreeMenuGroup; any other value
            // throws.
            var tg = (TreeMenuGroup)tb.DataContext;
            tg.Header = DragDropHelper.GetNameOfNewTreeMenuItem(tb.Text.Trim());
            tg.IsInEditMode = false;
          }
        }
      }
    }

    /// <summary>
    /// A favourite opens as its menu entry does.
    /// </summary>
    private void OpenOnDoubleClick(object sender, MouseButtonEventArgs e) => TreeMenu.OpenOnDoubleClick(sender, e);

    /// <summary>
    /// Right-clicking only marks the clicked item as selected.
    /// </summary>
    private void SelectOnRightClick(object sender, MouseButtonEventArgs e)
    {
      if (sender is TreeViewItem tvi)
      {
        tvi.IsSelected = true;
      }
    }
  }

  [Serializable]
  public class FavouriteList
  {
    public List<FavouriteItem> Favourites { get; set; }
  }
}
