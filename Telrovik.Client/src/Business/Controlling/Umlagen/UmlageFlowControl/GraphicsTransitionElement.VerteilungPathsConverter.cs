/*
 * Turns allocation targets and panel geometry into one closed quadrilateral Path per target,
 * joining a slice on the left edge to a slice on the right edge. Left slices stack downward in
 * partSize units from an offset near the vertical middle, while right slices stack from the top in
 * proportion to the full height. Each path is filled with a gradient from BaseBrush to a cycling
 * color, gets a lighter gradient while hovered, and carries a tooltip.
 */
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.Client.Presentation;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Telrovik.Client.Business.Controlling.Umlagen.UmlageFlowControl
{
    internal class VerteilungPathsConverter : MarkupExtension, IMultiValueConverter
    {
        public Brush[] Brushes { get; set; }
        public Brush BaseBrush { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Bound values arrive as targets, height, width, stroke thickness, padding and
            // partSize; a null target array yields an empty list.
            UmlageTarget[] verteilungen = values[0] as UmlageTarget[] ?? new UmlageTarget[0];
            double height = (double)values[1];
            double width = (double)values[2];
            double strokeThickness = (double)values[3];
            Thickness padding = (Thickness)values[4];
            double partSize = (double)values[5];

            // For example, height 100, padding 10 top and bottom, bound stroke 2 and
            // StrokeThickness 1 give 40 - 1 - 1 = 38.
            double spacing = (height - padding.Top - padding.Bottom) / 2 - strokeThickness / 2 - StrokeThickness;

            double verteilungsStart = 0;

            List<Path> result = new List<Path>();

            for (int i = 0; i < verteilungen.Length; i++)
            {
                var value = verteilungen[i];
                // Colors cycle through Brushes by position; each entry must be a SolidColorBrush
                // or the cast throws.
                var brush = (SolidColorBrush)Brushes[i % Brushes.Length];

                double percentageValue = System.Convert.ToDouble(value.Percentage);
                // With Percentage 0.25, partSize 40 and height 100, the left slice is 10 high and
                // the right slice 25.
                double partHeight = percentageValue * partSize;
                double verteilungsHeight = percentageValue * height;

                // left point
                Point leftBegin = new Point(0, spacing);
                // right point
                Point rightBegin = new Point(width, verteilungsStart);

                // end point right
                Point endPointRight = new Point(rightBegin.X, rightBegin.Y + verteilungsHeight);

                // end point left
                Point endPointLeft = new Point(leftBegin.X, leftBegin.Y + partHeight);

                var path = CreatePath(leftBegin, rightBegin, endPointRight, endPointLeft, brush);

                SetPathToolTip(path, value, brush);

                result.Add(path);

                // Both running offsets advance so that the next target's slices start directly
                // below this one.
                spacing += partHeight;

                verteilungsStart += verteilungsHeight;
            }

            return result;
        }

        private Path CreatePath(Point startPointLeft, Point startPointRight, Point endPointRight, Point endPointLeft, SolidColorBrush brush)
        {
            // The closed figure runs from top left to top right, bottom right and bottom left, so
            // the fill covers the whole band.
            var pf = new PathFigure { StartPoint = startPointLeft, IsClosed = true };

            // top right
            pf.Segments.Add(new LineSegment { Point = startPointRight });

            // bottom right
            pf.Segments.Add(new LineSegment { Point = endPointRight });

            // bottom left
            pf.Segments.Add(new LineSegment { Point = endPointLeft });

            PathGeometry geom = new PathGeometry();

            geom.Figures.Add(pf);

            // Fill goes through a style rather than the Path's own property, because a local value
            // would override the IsMouseOver trigger.
            Style pathStyle = new Style(typeof(Path));
            pathStyle.Setters.Add(new Setter(Path.FillProperty, GetGradientBrush(brush.Color)));
            Trigger t = new Trigger { Property = UIElement.IsMouseOverProperty, Value = true };
            t.Setters.Add(new Setter(Path.FillProperty, GetGradientBrush(Presentation.Converter.BrushBrightnessConverter.Lighten(brush.Color, 0.5))));
            pathStyle.Triggers.Add(t);

            return new Path { Data = geom, Stroke = Stroke, StrokeThickness = StrokeThickness, Style = pathStyle };
        }

        private GradientBrush GetGradientBrush(Color color)
        {
            // A horizontal gradient (angle 0) from BaseBrush's color to the target color; any
            // BaseBrush that is not a SolidColorBrush, including null, throws.
            if (BaseBrush as SolidColorBrush is SolidColorBrush brush)
                return new LinearGradientBrush(brush.Color, color, 0);
            else
                throw new InvalidOperationException("Der Basispinsel ist keine solide Farbe.");
        }

        private static void SetPathToolTip(Path path, UmlageTarget umlageTarget, Brush brush)
        {
            path.ToolTip = new ToolTipViewModel(umlageTarget.Target, umlageTarget.Percentage, brush);
            // A zero delay shows the tooltip as soon as the pointer enters the path.
            path.SetValue(ToolTipService.InitialShowDelayProperty, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns itself so the converter can be used directly as a markup extension in XAML.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
