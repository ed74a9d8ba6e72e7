/*
 * Lets a tab strip whose headers don't fit be scrolled sideways. OnApplyTemplate finds the header
 * scroll viewer, the header panel and two repeat buttons in the template and hooks their events.
 * Later width changes show or collapse the buttons. The wheel and button handlers step the scroll
 * viewer by one line.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.Controls
{
    /// <summary>
    /// This control extends TabControl's behavior to naturally show scroll buttons when tab headers cannot fit into allocated size.
    /// Zero-code customization made by creating a new Style in the resources.
    /// Without this Style, the default control shows no scroll buttons whatsoever. 
    /// </summary>
    internal class TabControl : System.Windows.Controls.TabControl
    {
        /// <summary>
        /// Cached from the template in OnApplyTemplate; they stay null until a template supplies
        /// the named parts.
        /// </summary>
        private ScrollViewer sv = null;
        private TabPanel tabPanel = null;
        private RepeatButton leftButton = null;
        private RepeatButton rightButton = null;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // FindName returns null when the part is absent, which skips all wiring below. A part
            // of another type makes this direct cast throw.
            sv = (ScrollViewer)this.Template.FindName("PART_ScrollViewer", this);
            if (sv != null)
            {
                // The panel is only looked up when a scroll viewer exists, so without one the
                // width check in OnRenderSizeChanged never runs.
                tabPanel = (TabPanel)this.Template.FindName("PART_HeaderPanel", this);
                sv.PreviewMouseWheel += OnScrollViewerMouseWheel;

                this.leftButton = (RepeatButton)this.Template.FindName("PART_LeftButton", this);
                this.rightButton = (RepeatButton)this.Template.FindName("PART_RightButton", this);

                if (this.leftButton != null)
                {
                    this.leftButton.Click += OnLeftButtonClick;
                }

                if (this.rightButton != null)
                {
                    this.rightButton.Click += OnRightButtonClick;
                }
            }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            if (sizeInfo.WidthChanged && tabPanel != null)
            {
                // Sums the desired widths of non-collapsed headers. For example, three 120-wide
                // tabs give 360, and a control resized to 300 wide shows both buttons; at 400 wide
                // they collapse.
                double tabsWidth = 0;
                foreach (UIElement element in tabPanel.Children)
                {
                    if (element is FrameworkElement && element.Visibility != Visibility.Collapsed)
                    {
                        tabsWidth += element.DesiredSize.Width;
                    }
                }
                double controlWidth = sizeInfo.NewSize.Width;
                leftButton.Visibility = rightButton.Visibility = tabsWidth > controlWidth ? Visibility.Visible : Visibility.Collapsed;
            }

        }

        /// <summary>
        /// Positive delta (wheel rolled away from the user) scrolls left, anything else right; the
        /// event is not marked handled.
        /// </summary>
        private void OnScrollViewerMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            if (e.Delta > 0)
            {
                scrollViewer.LineLeft();
            }
            else
            {
                scrollViewer.LineRight();
            }
        }

        /// <summary>
        /// Both button handlers use the scroll viewer cached in OnApplyTemplate, not the sender.
        /// </summary>
        private void OnLeftButtonClick(object sender, RoutedEventArgs e)
        {
            sv.LineLeft();
        }

        private void OnRightButtonClick(object sender, RoutedEventArgs e)
        {
            sv.LineRight();
        }
    }
}
