/*
 * Displays a numeric value of each item as a pie chart, built on a selector whose items are bound
 * through ItemsSource or added to Items. Total sums the member named by ChartDisplayMemberPath
 * across all items. Derived values such as Total, Radius and StrokeThickness are announced through
 * INotifyPropertyChanged so template bindings refresh. Items that raise PropertyChanged are
 * subscribed as they arrive and unsubscribed as they leave. A change to the charted member, or to
 * the selection, redraws the PiePiece inside each generated container.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Telrovik.Client.Presentation.Controls.Charts {
    public class PieChart : Selector, INotifyPropertyChanged {
        /// <summary>
        /// Item additions and removals on Items arrive here with their old and new items, so
        /// per-item subscriptions follow the collection's changes.
        /// </summary>
        public PieChart() {
            ((INotifyCollectionChanged)Items).CollectionChanged += (sender, e) => OnCollectionChanged(e.OldItems, e.NewItems);
        }

        /// <summary>
        /// Handles the ItemsSource changed event from the MultiSelector or Selector base classes.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue) {
            base.OnItemsSourceChanged(oldValue, newValue);
            // A new ItemsSource passes both whole sequences, so every item of the old source is
            // unsubscribed and each item of the new source is subscribed.
            OnCollectionChanged(oldValue, newValue);
        }

        /// <summary>
        /// Null lists count as empty. New items are subscribed before old ones are unsubscribed, so
        /// an item found in both lists keeps one subscription. Total is announced after every call.
        /// </summary>
        private void OnCollectionChanged(IEnumerable oldItems, IEnumerable newItems) {
            foreach (object newItem in newItems ?? new object[0]) {
                var item = newItem as INotifyPropertyChanged;
                if (item != null) item.PropertyChanged += OnItemPropertyChangedChanged;
            }

            foreach (object oldItem in oldItems ?? new object[0]) {
                var item = oldItem as INotifyPropertyChanged;
                if (item != null) item.PropertyChanged -= OnItemPropertyChangedChanged;
            }

            OnPropertyChanged("Total");
        }

        private void OnItemPropertyChangedChanged(object sender, PropertyChangedEventArgs e) {
            // Only a change to the charted member matters; changes to any other property of an
            // item are ignored.
            if (e.PropertyName == ChartDisplayMemberPath) {
                OnPropertyChanged("Total");
                InvalidateChildren();
            }
        }

        /// <summary>
        /// Half of the smaller rendered side, so the circle fits the control; 200 wide by 120 high
        /// gives 60.
        /// </summary>
        public double Radius {
            get { return Math.Min(ActualWidth, ActualHeight) / 2; }
        }

        /// <summary>
        /// ActualWidth and ActualHeight raise no PropertyChanged of their own, so Radius is
        /// announced here after every resize.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
            base.OnRenderSizeChanged(sizeInfo);
            OnPropertyChanged("Radius");
        }

        /// <summary>
        /// Attached and inherited, so elements inside the chart can read the value with
        /// GetOverallResultIs100Percent; it defaults to false.
        /// </summary>
        public static readonly DependencyProperty OverallResultIs100PercentProperty = DependencyProperty.RegisterAttached("OverallResultIs100Percent", typeof(bool), typeof(PieChart), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        public bool OverallResultIs100Percent {
            get { return GetOverallResultIs100Percent(this); }
            set {
                if (OverallResultIs100Percent == value)
                    return;
                SetOverallResultIs100Percent(this, value);
                OnPropertyChanged("OverallResultIs100Percent");
            }
        }
        public static void SetOverallResultIs100Percent(UIElement element, bool value) {
            element.SetValue(OverallResultIs100PercentProperty, value);
        }
        public static bool GetOverallResultIs100Percent(UIElement element) {
            return (bool)element.GetValue(OverallResultIs100PercentProperty);
        }

        /// <summary>
        /// Defaults to 0, which leaves no hole.
        /// </summary>
        public static readonly DependencyProperty HoleSizeProperty = DependencyProperty.Register("HoleSize", typeof(double), typeof(PieChart), new UIPropertyMetadata((double)0));

        public double HoleSize {
            get { return (double)GetValue(HoleSizeProperty); }
            // Notifications fire only when the value is assigned through this wrapper, not through
            // SetValue.
            set {
                if (HoleSize == value)
                    return;
                SetValue(HoleSizeProperty, value);
                // StrokeThickness is computed from HoleSize, so bindings to it must refresh as
                // well.
                OnPropertyChanged("StrokeThickness");
                OnPropertyChanged("HoleSize");
            }
        }

        /// <summary>
        /// Reuses the TextBlock text property through AddOwner, so it keeps that property's
        /// existing metadata.
        /// </summary>
        public static readonly DependencyProperty TextProperty = System.Windows.Controls.TextBlock.TextProperty.AddOwner(typeof(PieChart));
        public string Text {
            get { return (string)GetValue(TextProperty); }
            set {
                if (string.Equals(Text, value, StringComparison.Ordinal))
                    return;
                SetValue(TextProperty, value);
                OnPropertyChanged("Text");
            }
        }

        public static readonly DependencyProperty ChartDisplayMemberPathProperty = DependencyProperty.Register("ChartDisplayMemberPath", typeof(string), typeof(PieChart));
        public string ChartDisplayMemberPath {
            get { return (string)GetValue(ChartDisplayMemberPathProperty); }
            set {
                if (string.Equals(ChartDisplayMemberPath, value, StringComparison.Ordinal))
                    return;
                SetValue(ChartDisplayMemberPathProperty, value);
                // Total reads the member named by this path, so it must be recomputed whenever the
                // path changes.
                OnPropertyChanged("Total");
                OnPropertyChanged("ChartDisplayMemberPath");
            }
        }

        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e) {
            base.OnSelectionChanged(e);
            InvalidateChildren();
        }

        /// <summary>
        /// Finds each generated container by index and invalidates its first visual child when that
        /// child is a PiePiece. Indexes with no container yet, or whose container has no children,
        /// are skipped.
        /// </summary>
        internal void InvalidateChildren() {
            for (int i = 0; i < ItemContainerGenerator.Items.Count; i++) {
                if (ItemContainerGenerator.ContainerFromIndex(i) != null && VisualTreeHelper.GetChildrenCount(ItemContainerGenerator.ContainerFromIndex(i)) > 0)
                    (VisualTreeHelper.GetChild(ItemContainerGenerator.ContainerFromIndex(i), 0) as PiePiece)?.InvalidateVisual();
            }
        }

        /// <summary>
        /// Looks up the member on each item by name through TypeDescriptor and rounds each value to
        /// four places before adding it. For example, 0.33333 and 0.66667 give 0.3333 + 0.6667 =
        /// 1.0. Items without the member add nothing.
        /// </summary>
        public double Total {
            get {
                // An empty chart totals 0 without looking up any member.
                if (Items.Count == 0)
                    return 0;
                double ret = 0;
                for (int i = 0; i < Items.Count; i++) {
                    PropertyDescriptor property = TypeDescriptor.GetProperties(Items[i])[ChartDisplayMemberPath];
                    if (property != null) ret += Math.Round(Convert.ToDouble(property.GetValue(Items[i])), 4);
                }
                return ret;
            }
        }

        /// <summary>
        /// Backs ContentOffset, which is a plain CLR property rather than a dependency property.
        /// </summary>
        private double due;
        public double ContentOffset {
            get { return due; }
            set {
                if (due == value)
                    return;
                due = value;
                OnPropertyChanged("ContentOffset");
            }
        }

        /// <summary>
        /// Assuming a square control, a HoleSize of 0.5 and a width of 200 give (1 - 0.5) * 200 / 2
        /// = 50.
        /// </summary>
        public double StrokeThickness {
            get { return ((1 - HoleSize) * ActualWidth / 2); }
        }

        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(PieChart), new PropertyMetadata((double)0));

        public double MaxValue {
            get { return (double)GetValue(MaxValueProperty); }
            set {
                if (MaxValue == value)
                    return;
                SetValue(MaxValueProperty, value);
                OnPropertyChanged("MaxValue");
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every caller in this class passes an explicit name, so CallerMemberName is not relied
        /// upon.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
