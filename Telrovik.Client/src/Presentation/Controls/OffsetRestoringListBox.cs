using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telrovik.Client.Presentation.Controls
{
    /// <summary>
    /// Keeps the vertical scroll offset across an ItemsSource reset to null and back, and keeps the
    /// selection in view.
    /// </summary>
    internal class OffsetRestoringListBox : ListBox
    {
        /// <summary>
        /// Zero means nothing is pending; a saved offset of exactly 0 is never restored, which
        /// matches the top position anyway.
        /// </summary>
        private double offsetToRestore;

        public OffsetRestoringListBox()
        {
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Covers an offset saved before the control was loaded, when the scroll viewer could
            // not yet be moved.
            if (offsetToRestore > 0)
            {
                GetScrollViewer(this)?.ScrollToVerticalOffset(offsetToRestore);
                offsetToRestore = 0;

                if (SelectedItem != null)
                    this.ScrollIntoView(SelectedItem);
            }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            //base.OnItemsChanged is responsible for prepping the new items.

            base.OnItemsChanged(e);


            if (this.SelectedItem != null)
                ScrollIntoView(this.SelectedItem);
        }

        /// <summary>
        /// Need to put the scrolling change here so that it happens BEFORE the items are prepared.
        /// If we do that after the items are prepared, then WPF will take time to render each row that isn't visible before scrolling till it finds the row we want.
        /// Restoring the scroll position in one pass lets WPF just render only the rows that are visible - that's a huge performance improvement.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            //the base OnItemsSourceChanged is responsible for tearing down the old items collection, and then preparing and setting up the new one.
            base.OnItemsSourceChanged(oldValue, newValue);

            //the items list just changed to null, which is going to drop the scroll position.
            //cache the current scroll position, and restore it later.
            if (newValue == null)
            {
                // Keeps an offset already saved when selection cleared, because the selection may
                // clear first, before the viewer has reset.
                if (offsetToRestore == 0)
                    offsetToRestore = GetScrollViewer(this)?.VerticalOffset ?? 0;

                return;
            }

            //if there's an offset that we can restore, do so.
            if (offsetToRestore > 0 && IsLoaded)
            {
                GetScrollViewer(this)?.ScrollToVerticalOffset(offsetToRestore);
                offsetToRestore = 0;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            //selection went empty, cache the current viewer offset so we can restore it later.
            if (SelectedItem == null)
            {
                // Forces layout so the offset read below is current rather than stale.
                UpdateLayout();
                offsetToRestore = GetScrollViewer(this)?.VerticalOffset ?? 0;
                return;
            }

            //otherwise, bring a newly added selection into view.
            if (IsLoaded && e.RemovedItems.Count == 0)
                ScrollIntoView(SelectedItem);
        }

        private static ScrollViewer GetScrollViewer(DependencyObject obj)
        {
            // Assumes the template root is a Decorator (such as a Border) wrapping the
            // ScrollViewer; any other template yields null and disables offset handling.
            if (!(VisualTreeHelper.GetChild(obj, 0) is Decorator border))
                return null;

            return border.Child as ScrollViewer;
        }
    }
}
