// Stand-in for AvalonDock's layout model (Xceed.Wpf.AvalonDock.Layout): a tree of panels and panes
// holding the docked anchorables and documents. Changes of the tree are reported to the root, so
// the docking manager can arrange its panes again.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public abstract class LayoutElement
    {
        public LayoutElement Parent { get; internal set; }

        public LayoutRoot Root => this as LayoutRoot ?? Parent?.Root;
    }

    public abstract class LayoutContent : LayoutElement
    {
        public object Content { get; set; }

        public string Title { get; set; }
    }

    public class LayoutAnchorable : LayoutContent
    {
    }

    public class LayoutDocument : LayoutContent
    {
    }

    public abstract class LayoutGroup<T> : LayoutElement where T : LayoutElement
    {
        protected LayoutGroup()
        {
            Children.CollectionChanged += OnChildrenChanged;
        }

        public ObservableCollection<T> Children { get; } = new ObservableCollection<T>();

        public int ChildrenCount => Children.Count;

        /// <summary>
        /// An index past the end appends here, where AvalonDock passes it straight to the
        /// collection's Insert, which throws ArgumentOutOfRangeException.
        /// </summary>
        public void InsertChildAt(int index, T element) => Children.Insert(Math.Min(index, Children.Count), element);

        public void RemoveChild(T element) => Children.Remove(element);

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (T element in e.OldItems.Cast<T>().Where(el => el.Parent == this))
                    element.Parent = null;
            if (e.NewItems != null)
                foreach (T element in e.NewItems)
                {
                    if (element.Parent is LayoutGroup<T> oldParent && oldParent != this)
                        oldParent.Children.Remove(element);
                    element.Parent = this;
                }
            Root?.OnLayoutChanged();
        }
    }

    public class LayoutPanel : LayoutGroup<LayoutElement>
    {
        public Orientation Orientation { get; set; } = Orientation.Horizontal;
    }

    public class LayoutAnchorablePaneGroup : LayoutGroup<LayoutAnchorablePane>
    {
        public Orientation Orientation { get; set; }

        public GridLength DockWidth { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class LayoutAnchorablePane : LayoutGroup<LayoutAnchorable>
    {
    }

    public class LayoutDocumentPane : LayoutGroup<LayoutDocument>
    {
    }

    public class LayoutRoot : LayoutElement
    {
        private LayoutPanel rootPanel;

        public LayoutRoot()
        {
            RootPanel = new LayoutPanel();
        }

        public event EventHandler Updated;

        public LayoutPanel RootPanel
        {
            get => rootPanel;
            set
            {
                rootPanel = value;
                rootPanel.Parent = this;
                OnLayoutChanged();
            }
        }

        internal void OnLayoutChanged() => Updated?.Invoke(this, EventArgs.Empty);
    }
}
