using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    /// <summary>
    /// The favourites shown in the favourites tree: the tree binds to this object as the list of
    /// its entries, into which the drag and drop helper inserts a dropped entry.
    /// </summary>
    internal class FavouritesViewModel : ViewModel, IList<TreeMenuItem>, INotifyCollectionChanged
    {
        public FavouritesViewModel(ObservableCollection<TreeMenuItem> items)
        {
            Items = items;
            Items.CollectionChanged += (s, e) => CollectionChanged?.Invoke(this, e);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public ObservableCollection<TreeMenuItem> Items { get; }

        public override bool HasErrors => false;

        public IEnumerator<TreeMenuItem> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public int Count => Items.Count;

        public bool IsReadOnly => false;

        public TreeMenuItem this[int index]
        {
            get => Items[index];
            set => Items[index] = value;
        }

        public int IndexOf(TreeMenuItem item) => Items.IndexOf(item);

        public void Insert(int index, TreeMenuItem item) => Items.Insert(index, item);

        public void RemoveAt(int index) => Items.RemoveAt(index);

        public void Add(TreeMenuItem item) => Items.Add(item);

        public void Clear() => Items.Clear();

        public bool Contains(TreeMenuItem item) => Items.Contains(item);

        public void CopyTo(TreeMenuItem[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);

        public bool Remove(TreeMenuItem item) => Items.Remove(item);
    }

    internal static class ItemCollectionExtensions
    {
        /// <summary>
        /// True when the item is among the entries or the entries of their groups, at any depth.
        /// </summary>
        public static bool RecursiveContains(this ItemCollection items, object item) =>
            items.Cast<object>().Any(i => Equals(i, item) || i is TreeMenuItem menuItem && Contains(menuItem, item));

        private static bool Contains(TreeMenuItem parent, object item) =>
            parent.Children.Any(c => Equals(c, item) || Contains(c, item));
    }
}
