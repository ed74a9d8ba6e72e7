/*
 * Code-behind for a tab control whose tab strip scrolls horizontally. The left and right buttons
 * and the mouse wheel move the first ScrollViewer in the TabControl's visual tree one line. When
 * that scroll viewer loads, resizes or scrolls, both buttons are shown only while the tabs are
 * wider than the strip. Every part is found by walking the visual children.
 */
using System.CodeDom.Compiler;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation.List.Preview {
    /// <summary>
    /// Interaction logic for PreviewTabControl.xaml
    /// </summary>
    public partial class PreviewTabControl : Telrovik.Client.Presentation.Windows.UserControl {
        /// <summary>
        /// Set when the scroll viewer loads; until then, updating the buttons does nothing.
        /// </summary>
        private ScrollBar _horizontalScrollBar;
        public PreviewTabControl() {
            InitializeComponent();
        }

        private void LeftButton_Click(object sender, RoutedEventArgs e) {
            (TabControl.FindVisualChildren<ScrollViewer>()).FirstOrDefault().LineLeft();
        }

        private void RightButton_Click(object sender, RoutedEventArgs e) {
            (TabControl.FindVisualChildren<ScrollViewer>()).FirstOrDefault().LineRight();
        }

        private void HorizontalScrollViewer_Loaded(object sender, RoutedEventArgs e) {
            var sv = sender as ScrollViewer;
            // Taken from the scroll viewer's template only to show that the template has been
            // applied.
            _horizontalScrollBar = sv.Template.FindName("PART_HorizontalScrollBar", sv) as ScrollBar;
            UpdateHorizontalScrollBarButtons();
        }

        private void UpdateHorizontalScrollBarButtons() {
            RepeatButton leftButton = (TabControl.FindVisualChildren<RepeatButton>()).SingleOrDefault(e => e.Name == "LeftButton");
            RepeatButton rightButton = (TabControl.FindVisualChildren<RepeatButton>()).SingleOrDefault(e => e.Name == "RightButton");
            ScrollViewer scroller = (TabControl.FindVisualChildren<ScrollViewer>()).FirstOrDefault();
            TabPanel panel = (TabControl.FindVisualChildren<TabPanel>()).FirstOrDefault();

            // Before load there is no template part, so no widths are measured and the buttons are
            // left as they are.
            if (_horizontalScrollBar == null) return;

            double totalTabWidth = 0;
            foreach (var tab in panel.Children) {
                var wtab = tab as FrameworkElement;
                if (wtab != null)
                    totalTabWidth += wtab.ActualWidth;
            }
            // Visible buttons take width away from the scroller, so their widths are added back to
            // compare against the whole strip. A 300-wide scroller with two visible 20-wide
            // buttons gives 340; tabs totalling 330 then collapse both buttons.
            var scrollerActualWidth = scroller.ActualWidth;
            if (leftButton.Visibility == Visibility.Visible) scrollerActualWidth += leftButton.Width;
            if (rightButton.Visibility == Visibility.Visible) scrollerActualWidth += rightButton.Width;
            // The buttons are always shown or collapsed together.
            leftButton.Visibility = rightButton.Visibility = scrollerActualWidth < totalTabWidth ? Visibility.Visible : Visibility.Collapsed;
        }

        private void HorizontalScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e) {
            UpdateHorizontalScrollBarButtons();
        }

        private void HorizontalScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e) {
            UpdateHorizontalScrollBarButtons();
        }

        private void HorizontalScroller_MouseWheel(object sender, MouseWheelEventArgs e) {
            var item = (TabControl.FindVisualChildren<ScrollViewer>()).FirstOrDefault();
            // A positive delta (wheel turned forward) scrolls left; zero or a negative delta
            // scrolls right.
            if (e.Delta > 0)
                item.LineLeft();
            else
                item.LineRight();
        }
    }
}
