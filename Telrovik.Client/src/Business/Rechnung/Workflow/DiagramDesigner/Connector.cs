/*
 * Describes a connection point on one side of a DesignerItem. UpdatePosition derives its canvas
 * coordinates from the item's attached Canvas.Left and Top and its rendered size, and the Position
 * setter notifies listeners only on a real change. GetInfo packs the item's bounds, the side and
 * the stored Position into a ConnectorInfo value for PathFinder.
 */
namespace Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Connection point on one side of a DesignerItem; Position is in DesignerCanvas coordinates.
    /// </summary>
    public class Connector : Control, INotifyPropertyChanged
    {
        private Point position;

        public Connector(DesignerItem parentDesignerItem, ConnectorOrientation orientation)
        {
            this.ParentDesignerItem = parentDesignerItem;
            this.Orientation = orientation;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public DesignerItem ParentDesignerItem { get; }

        public ConnectorOrientation Orientation { get; }

        public List<Connection> Connections { get; } = new List<Connection>();

        public Point Position
        {
            get => this.position;
            set
            {
                // Equal values return early, so repeated updates with an unchanged layout raise no
                // PropertyChanged.
                if (this.position == value)
                {
                    return;
                }

                this.position = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Position)));
            }
        }

        /// <summary>
        /// Recomputes Position from the item's place on the canvas and its rendered size.
        /// </summary>
        internal void UpdatePosition()
        {
            var item = this.ParentDesignerItem;
            double left = Canvas.GetLeft(item), top = Canvas.GetTop(item);
            // Canvas.GetLeft and GetTop give NaN for an item that was never placed on the canvas;
            // such an item counts as sitting at 0.
            left = double.IsNaN(left) ? 0 : left;
            top = double.IsNaN(top) ? 0 : top;
            double width = item.ActualWidth, height = item.ActualHeight;
            // Example: an item at left 100, top 50, sized 80 by 40, puts Left at (100, 70), Top at
            // (140, 50), Right at (180, 70) and Bottom at (140, 90); any other orientation gets
            // the centre (140, 70).
            this.Position = this.Orientation switch
            {
                ConnectorOrientation.Left => new Point(left, top + height / 2),
                ConnectorOrientation.Top => new Point(left + width / 2, top),
                ConnectorOrientation.Right => new Point(left + width, top + height / 2),
                ConnectorOrientation.Bottom => new Point(left + width / 2, top + height),
                _ => new Point(left + width / 2, top + height / 2),
            };
        }

        internal ConnectorInfo GetInfo()
        {
            var item = this.ParentDesignerItem;
            double left = Canvas.GetLeft(item), top = Canvas.GetTop(item);
            // Position is the value last stored by UpdatePosition and is not recomputed here,
            // while the item bounds are read fresh.
            return new ConnectorInfo
            {
                DesignerItemLeft = double.IsNaN(left) ? 0 : left,
                DesignerItemTop = double.IsNaN(top) ? 0 : top,
                DesignerItemSize = new Size(item.ActualWidth, item.ActualHeight),
                Orientation = this.Orientation,
                Position = this.Position
            };
        }
    }

    /// <summary>
    /// Snapshot of a connector and its item, as the path finder needs it.
    /// </summary>
    internal struct ConnectorInfo
    {
        public double DesignerItemLeft { get; set; }
        public double DesignerItemTop { get; set; }
        public Size DesignerItemSize { get; set; }
        public Point Position { get; set; }
        public ConnectorOrientation Orientation { get; set; }
    }
}
