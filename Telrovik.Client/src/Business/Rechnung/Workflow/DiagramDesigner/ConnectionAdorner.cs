/*
 * Draws a selected connection's path a second time with a wide translucent pen on the designer
 * canvas, and redraws whenever the connection reports a new PathGeometry.
 */
namespace Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner
{
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// Highlights a selected connection by drawing its path again with a wide translucent pen.
    /// </summary>
    internal class ConnectionAdorner : Adorner
    {
        private static readonly Pen HighlightPen = new Pen(new SolidColorBrush(Color.FromArgb(0x60, 0x1E, 0x90, 0xFF)), 6);
        private readonly Connection connection;

        public ConnectionAdorner(DesignerCanvas designer, Connection connection)
            : base(designer)
        {
            this.connection = connection;
            // The adorner lies over the canvas but lets mouse input pass through to the items
            // beneath it.
            this.IsHitTestVisible = false;
            this.connection.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(Connection.PathGeometry))
                {
                    this.InvalidateVisual();
                }
            };
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // No geometry yet means nothing is drawn.
            if (this.connection.PathGeometry != null)
            {
                drawingContext.DrawGeometry(null, HighlightPen, this.connection.PathGeometry);
            }
        }
    }
}
