/*
 * Wraps an object, such as a MinimalDto, as a node of a tree that is shown as a flat WPF list.
 * Each node's Children collection sets the Parent of every item added to it. Visibility is
 * collapsed when any ancestor is collapsed, and Depth counts the ancestors. Expanding or
 * collapsing a node raises Visibility changes down through all its descendants. A collection view
 * that uses Filter with live filtering on Visibility (see SetLiveFiltering) then hides the rows of
 * collapsed branches without a manual refresh.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.Client.Presentation.List
{
    public class ExpandableWrapper : ViewModel
    {
        /// <summary>
        /// Changed only through the Parent setter, which WrapperCollection calls as children are
        /// added or removed.
        /// </summary>
        private ExpandableWrapper parentWrapper;

        public ExpandableWrapper(MinimalDto dto) : this()
        {
            Object = dto;
        }
        /// <summary>
        /// New nodes start expanded, so their children are visible until the node is collapsed.
        /// </summary>
        private bool isExpanded = true;

        /// <summary>
        /// Gives every node its own children collection, bound to this node as parent.
        /// </summary>
        protected ExpandableWrapper()
        {
            Children = new WrapperCollection(this);
        }
        
        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                // An unchanged value returns early, so no notifications are raised.
                if (isExpanded == value)
                    return;

                isExpanded = value;
                OnPropertyChanged(nameof(Visibility));
                // Descendants at every depth depend on this flag through their parent chain, so
                // each of them must re-report its Visibility.
                OnChildVisibilityChanged(this);
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        /// <summary>
        /// Becomes true once the node has at least one child; WrapperCollection raises the change
        /// whenever a child is inserted or replaced.
        /// </summary>
        public virtual bool IsExpandable => Children.Any();

        /// <summary>
        /// Walks depth-first through all descendants of the given node and raises Visibility on
        /// each one. The node itself is not notified.
        /// </summary>
        private static void OnChildVisibilityChanged(ExpandableWrapper obj)
        {
            foreach (ExpandableWrapper child in obj.Children)
            {
                child.OnPropertyChanged(nameof(Visibility));
                OnChildVisibilityChanged(child);
            }
        }

        public Visibility Visibility
        {
            get
            {
                // Checks every ancestor's IsExpanded. For a grandchild whose parent is expanded
                // but whose grandparent is collapsed: the first step sees an expanded parent, the
                // next sees the collapsed grandparent, and the result is Collapsed.
                for (ExpandableWrapper item = this; item.Parent != null; item = item.Parent)
                {
                    if (!item.Parent.IsExpanded)
                        return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        public virtual object Object { get; }

        public ExpandableWrapper Parent
        {
            get => parentWrapper;
            // Set through the nested WrapperCollection, which as a nested type can reach this
            // protected setter.
            protected set
            {
                if (Equals(parentWrapper, value))
                    return;

                parentWrapper = value;
                // Visibility and Depth both derive from the parent chain, so a new parent changes
                // both.
                OnPropertyChanged(nameof(Visibility));
                OnPropertyChanged(nameof(Depth));
                OnPropertyChanged(nameof(Parent));
            }
        }

        public int Depth
        {
            get
            {
                int depth = 0;
                // Counts the steps up to the root: a root is 0, its child 1, its grandchild 2.
                for (ExpandableWrapper item = this; item.Parent != null; item = item.Parent)
                {
                    depth++;
                }
                return depth;
            }
        }

        public ICollection<ExpandableWrapper> Children { get; }

        public override string ToString()
        {
            return Object.ToString();
        }

        /// <summary>
        /// Keeps each child's Parent in step with its membership in the collection.
        /// </summary>
        private class WrapperCollection : ObservableCollection<ExpandableWrapper>
        {
            private readonly ExpandableWrapper parent;

            public WrapperCollection(ExpandableWrapper parent)
            {
                this.parent = parent;
            }

            protected override void InsertItem(int index, ExpandableWrapper item)
            {
                base.InsertItem(index, item);
                UpdateParent(item);
            }

            protected override void SetItem(int index, ExpandableWrapper item)
            {
                base.SetItem(index, item);
                UpdateParent(item);
            }

            protected override void RemoveItem(int index)
            {
                // The parent is cleared before removal so the removed node stops inheriting
                // visibility and depth from its old ancestors.
                Items[index].Parent = null;
                base.RemoveItem(index);
            }

            private void UpdateParent(ExpandableWrapper item)
            {
                item.Parent = parent;
                // Notifies every child of the parent, not just the new item, together with all
                // their descendants.
                OnChildVisibilityChanged(item.Parent);
                parent.OnPropertyChanged(nameof(IsExpandable));
            }
        }

        /// <summary>
        /// Counts all descendants, not including the item itself. For a root with two children, one
        /// of which has three children, the result is 2 + 0 + 3 = 5.
        /// </summary>
        public static int GetChildCount(ExpandableWrapper item)
        {
            int count = item.Children.Count;
            foreach (ExpandableWrapper child in item.Children)
            {
                count += GetChildCount(child);
            }
            return count;
        }

        /// <summary>
        /// Meant as a collection view filter predicate: objects that are not wrappers always pass,
        /// and wrappers pass only while visible.
        /// </summary>
        public static bool Filter(object obj)
        {
            if (!(obj is ExpandableWrapper item))
                return true;

            return item.Visibility == Visibility.Visible;
        }

        public static void SetLiveFiltering(IEnumerable source, bool isLiveFiltering)
        {
            if (source == null)
                return;
            
            // The cast assumes WPF created a ListCollectionView as the default view, which it does
            // for IList sources.
            ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(source);
            if (view == null)
                return;
            
            view.IsLiveFiltering = isLiveFiltering;
            if (isLiveFiltering)
            {
                // With live filtering on, a Visibility change notification re-runs the filter for
                // that item alone.
                view.LiveFilteringProperties.Add(nameof(Visibility));
                return;
            }
            view.LiveFilteringProperties.Remove(nameof(Visibility));
        }
    }
}
