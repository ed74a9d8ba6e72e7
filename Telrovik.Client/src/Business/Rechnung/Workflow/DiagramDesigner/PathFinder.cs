/*
 * Computes the corner points of an orthogonal connection line. The line starts at the source
 * connector point and runs through a stub Margin units out from its side, one or two bends, and a
 * stub Margin units out from the sink, optionally ending at the sink point itself. Each side
 * counts as vertical or horizontal, and the pair of kinds decides the bends.
 */
namespace Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner
{
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// Builds an orthogonal line between two connectors: out of the source side, across, and into
    /// the sink side.
    /// </summary>
    internal static class PathFinder
    {
        /// <summary>
        /// Length of the straight stub leaving or entering a connector side.
        /// </summary>
        private const double Margin = 20;

        internal static List<Point> GetConnectionLine(ConnectorInfo source, ConnectorInfo sink, bool showLastLine)
        {
            var startPoint = GetOffsetPoint(source);
            var endPoint = GetOffsetPoint(sink);
            var points = new List<Point> { source.Position, startPoint };

            bool sourceVertical = IsVertical(source.Orientation);
            bool sinkVertical = IsVertical(sink.Orientation);
            // Example: a source Bottom at (100, 100) and a sink Top at (200, 300) give stubs
            // ending at (100, 120) and (200, 280), a middle Y of 200, and bends at (100, 200) and
            // (200, 200).
            if (sourceVertical && sinkVertical)
            {
                // Down (or up) to half way, across, then on to the sink.
                double middleY = (startPoint.Y + endPoint.Y) / 2;
                points.Add(new Point(startPoint.X, middleY));
                points.Add(new Point(endPoint.X, middleY));
            }
            else if (!sourceVertical && !sinkVertical)
            {
                double middleX = (startPoint.X + endPoint.X) / 2;
                points.Add(new Point(middleX, startPoint.Y));
                points.Add(new Point(middleX, endPoint.Y));
            }
            else if (sourceVertical)
            {
                // Mixed sides need one bend: the line leaves vertically, then runs horizontally
                // into the sink's stub.
                points.Add(new Point(startPoint.X, endPoint.Y));
            }
            else
            {
                points.Add(new Point(endPoint.X, startPoint.Y));
            }

            points.Add(endPoint);
            // Without the last line the path stops at the offset point, Margin short of the sink.
            if (showLastLine)
            {
                points.Add(sink.Position);
            }

            return points;
        }

        /// <summary>
        /// None counts as vertical, and its offset point equals its position, so it gets no stub.
        /// </summary>
        private static bool IsVertical(ConnectorOrientation orientation)
            => orientation == ConnectorOrientation.Top || orientation == ConnectorOrientation.Bottom || orientation == ConnectorOrientation.None;

        private static Point GetOffsetPoint(ConnectorInfo connector)
        {
            var position = connector.Position;
            return connector.Orientation switch
            {
                ConnectorOrientation.Left => new Point(position.X - Margin, position.Y),
                ConnectorOrientation.Top => new Point(position.X, position.Y - Margin),
                ConnectorOrientation.Right => new Point(position.X + Margin, position.Y),
                ConnectorOrientation.Bottom => new Point(position.X, position.Y + Margin),
                _ => position,
            };
        }
    }
}
