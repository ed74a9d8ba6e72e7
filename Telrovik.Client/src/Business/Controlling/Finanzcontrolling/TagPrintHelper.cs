using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
    /// <summary>
    /// Draws filter tags as framed labels in lines across the printed header.
    /// </summary>
    internal static class TagPrintHelper
    {
        private const double padding = 3;
        private const double spacing = 5;

        /// <summary>
        /// The first line starts at firstLineLeft, further lines at the left of bounds. Without a
        /// context nothing is drawn and only the height the tags need is measured.
        /// </summary>
        public static double DrawTags(IEnumerable<string> tags, Rect bounds, double firstLineLeft, double fontSize, DrawingContext context = null)
        {
            if (tags == null)
                return 0;

            var left = firstLineLeft;
            var top = bounds.Top;
            var lineHeight = 0d;
            var pen = new Pen(Brushes.DarkSlateGray, 1);

            foreach (var tag in tags)
            {
                var text = new FormattedText(tag ?? string.Empty, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                    Printer.HeaderTypeface, fontSize, Brushes.DarkSlateGray, 2.0);
                var width = text.Width + 2 * padding;
                var height = text.Height + 2 * padding;

                // A tag that does not fit in the rest of the line starts a new line.
                if (left > bounds.Left && left + width > bounds.Right)
                {
                    left = bounds.Left;
                    top += lineHeight + spacing;
                    lineHeight = 0;
                }

                if (context != null)
                {
                    context.DrawRoundedRectangle(null, pen, new Rect(left, top, width, height), padding, padding);
                    context.DrawText(text, new Point(left + padding, top + padding));
                }

                left += width + spacing;
                if (height > lineHeight)
                    lineHeight = height;
            }

            return top + lineHeight - bounds.Top;
        }
    }
}
