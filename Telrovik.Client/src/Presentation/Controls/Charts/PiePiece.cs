/*
 * Draws one pie slice. It finds its PieChart through the item container, adds up the chart values
 * of all items before its own item to get the start angle, and sweeps an arc in proportion to its
 * value over the chart's Total. Values are read by reflection from the member named by
 * ChartDisplayMemberPath and rounded to four decimals. The selected item's slice gets a black
 * outline two units wide.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telrovik.Client.Presentation.Controls.Charts {
    /// <summary>
    /// The slice of a <see cref="PieChart"/> drawn for one item: its angle is the item's share of
    /// the chart's total, starting where the slice of the item before it ends. A selected item's
    /// slice is drawn with a frame.
    /// </summary>
    public class PiePiece : FrameworkElement {
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            nameof(Fill), typeof(Brush), typeof(PiePiece), new FrameworkPropertyMetadata(Brushes.SteelBlue, FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush Fill {
            get => (Brush)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        protected override void OnRender(DrawingContext drawingContext) {
            // A templated piece finds its container through TemplatedParent, and any other piece
            // through its visual parent; without a chart, or with a total of zero or less, nothing
            // is drawn.
            var chart = ItemsControl.ItemsControlFromItemContainer(TemplatedParent ?? VisualTreeHelper.GetParent(this)) as PieChart;
            if (chart == null || chart.Total <= 0)
                return;
            int index = chart.Items.IndexOf(DataContext);
            if (index < 0)
                return;
            double start = 0;
            // Each piece sums every item before its own, so rendering all slices costs time
            // quadratic in the number of items.
            for (int i = 0; i < index; i++)
                start += GetValue(chart, chart.Items[i]);
            double value = GetValue(chart, DataContext);
            // Angles are in radians, measured clockwise from the top. With a total of 200, earlier
            // items summing to 50 and a value of 100, the start is π/2 (pointing right) and the
            // sweep is π.
            double startAngle = 2 * Math.PI * start / chart.Total;
            double sweep = 2 * Math.PI * value / chart.Total;
            double radius = chart.Radius;
            var center = new Point(chart.ActualWidth / 2, chart.ActualHeight / 2);
            // Sin for X and minus Cos for Y put angle 0 at the top of the circle and let angles
            // grow clockwise in screen coordinates.
            Point PointAt(double angle) => new Point(center.X + radius * Math.Sin(angle), center.Y - radius * Math.Cos(angle));

            var figure = new PathFigure { StartPoint = center, IsClosed = true };
            figure.Segments.Add(new LineSegment(PointAt(startAngle), true));
            // The end angle is kept just below a full turn, because an arc that ends where it
            // starts draws nothing, so a single item holding the whole total still fills the
            // circle; the large-arc flag is set once the sweep passes half a turn.
            figure.Segments.Add(new ArcSegment(PointAt(startAngle + Math.Min(sweep, 2 * Math.PI - 1e-6)), new Size(radius, radius), 0, sweep > Math.PI, SweepDirection.Clockwise, true));
            var geometry = new PathGeometry(new[] { figure });
            bool selected = Equals(chart.SelectedItem, DataContext);
            drawingContext.DrawGeometry(Fill, selected ? new Pen(Brushes.Black, 2) : null, geometry);
        }

        private static double GetValue(PieChart chart, object item) {
            PropertyDescriptor property = TypeDescriptor.GetProperties(item)[chart.ChartDisplayMemberPath];
            // An item without the named property counts as 0.
            return property == null ? 0 : Math.Round(Convert.ToDouble(property.GetValue(item)), 4);
        }
    }
}
