/*
 * A WPF scroll bar that mirrors the vertical range of whatever ScrollViewer is bound to it.
 * Setting BoundScrollViewer moves the ScrollChanged subscription from the old viewer to the new
 * one and sets the range at once. After that, every scroll or size change of the viewer recomputes
 * the range.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telrovik.Client.Business.Base
{
    /// <summary>
    /// Scrollbar whose range follows a bound ScrollViewer, so one bar can stand in for the hidden
    /// bars of several scroll viewers.
    /// </summary>
    public class BindableScrollBar : ScrollBar
    {
        public static readonly DependencyProperty BoundScrollViewerProperty = DependencyProperty.Register(
            nameof(BoundScrollViewer), typeof(ScrollViewer), typeof(BindableScrollBar),
            new PropertyMetadata(null, OnBoundScrollViewerChanged));

        public ScrollViewer BoundScrollViewer
        {
            get => (ScrollViewer)GetValue(BoundScrollViewerProperty);
            set => SetValue(BoundScrollViewerProperty, value);
        }

        private static void OnBoundScrollViewerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scrollBar = (BindableScrollBar)d;
            // Unsubscribing keeps a replaced viewer from overwriting the range with its own
            // values.
            if (e.OldValue is ScrollViewer oldViewer)
                oldViewer.ScrollChanged -= scrollBar.OnScrollChanged;
            if (e.NewValue is ScrollViewer newViewer)
            {
                newViewer.ScrollChanged += scrollBar.OnScrollChanged;
                // Sets the range at once, because ScrollChanged may not fire until the new viewer
                // scrolls or resizes.
                scrollBar.UpdateRange(newViewer);
            }
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e) => UpdateRange((ScrollViewer)sender);

        private void UpdateRange(ScrollViewer viewer)
        {
            // Example: extent 1000 and viewport 400 give a ScrollableHeight of 600, so the range
            // is 0 to 600 and the thumb stands for 400 units of content; with nothing to scroll
            // the bar collapses instead of showing an empty track.
            Minimum = 0;
            Maximum = viewer.ScrollableHeight;
            ViewportSize = viewer.ViewportHeight;
            Visibility = viewer.ScrollableHeight > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
