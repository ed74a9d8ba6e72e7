/*
 * Gives a Border its configured Padding only while the icon is narrower than the Border's child
 * plus twice Offset, and zero padding otherwise. The icon width is measured from the first visual
 * child of EntityIcon once that element is loaded. Width changes of the Border or the icon re-run
 * UpdatePadding with the width measured last.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Telrovik.Client.Presentation.Behaviors
{
    internal class PaddingWhenOverflowingEntityIconBehavior : Behavior<Border>
    {
        public static readonly DependencyProperty EntityIconProperty = DependencyProperty.Register("EntityIcon", typeof(DependencyObject), typeof(PaddingWhenOverflowingEntityIconBehavior), new PropertyMetadata(null, OnEntityIconChanged));

        public DependencyObject EntityIcon
        {
            get { return (DependencyObject)GetValue(EntityIconProperty); }
            set { SetValue(EntityIconProperty, value); }
        }

        /// <summary>
        /// These are plain properties, so XAML can set them but a binding cannot target them.
        /// </summary>
        public Thickness Padding { get; set; }

        public double Offset { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SizeChanged += OnSizeChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SizeChanged -= OnSizeChanged;
            base.OnDetaching();
        }

        /// <summary>
        /// Stays NaN until the icon has been measured. Every comparison with NaN is false, so
        /// padding stays zero until then.
        /// </summary>
        private double entityIconWidth = double.NaN;

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.WidthChanged)
                UpdatePadding();
        }

        private static void OnEntityIconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as PaddingWhenOverflowingEntityIconBehavior;
            if (behavior != null)
            {
                var oldIcon = e.OldValue as FrameworkElement;
                if (oldIcon != null)
                    oldIcon.SizeChanged -= behavior.OnSizeChanged;

                var newIcon = e.NewValue as FrameworkElement;
                if (newIcon != null)
                {
                    newIcon.SizeChanged += behavior.OnSizeChanged;
                    // A loaded icon already has its visual children and is measured now; otherwise
                    // measuring waits for Loaded.
                    if (newIcon.IsLoaded)
                        behavior.UpdateEntityIconSize(newIcon);
                    else
                        newIcon.Loaded += behavior.OnEntityIconLoaded;
                }
            }
        }

        private void OnEntityIconLoaded(object sender, RoutedEventArgs e)
        {
            var fe = sender as FrameworkElement;
            if (fe != null)
            {
                // Unsubscribed at once so the measurement happens only on the first load.
                fe.Loaded -= OnEntityIconLoaded;
                UpdateEntityIconSize(fe);
            }
        }

        private void UpdateEntityIconSize(DependencyObject obj)
        {
            // Measures the first visual child of the icon element, not the element itself.
            var fe = VisualTreeHelper.GetChild(obj, 0) as FrameworkElement;
            if (fe != null)
            {
                this.entityIconWidth = fe.ActualWidth;
                this.UpdatePadding();
            }
        }

        private void UpdatePadding()
        {
            var cp = AssociatedObject.Child as FrameworkElement;
            // With icon width 40 and Offset 6, a child 30 wide gives 40 < 42, so Padding applies.
            // A child 25 wide gives 40 < 37, so padding is zero.
            if (cp != null && entityIconWidth < cp.ActualWidth + 2 * Offset)
                AssociatedObject.Padding = Padding;
            else
                AssociatedObject.Padding = new Thickness();
        }
    }
}
