/*
 * Two drag-and-drop adorners for the tree menu. DraggedAdorner draws the dragged data through a
 * template at an offset set by SetPosition; InsertionAdorner draws a line at one edge of the
 * target item. Both add themselves to the given adorner layer when constructed and stay until
 * Detach removes them. Neither takes part in hit testing, so the element under the mouse is still
 * found.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    /// <summary>
    /// Shows the dragged item, in the drag template, following the mouse.
    /// </summary>
    internal class DraggedAdorner : Adorner
    {
        private readonly ContentPresenter contentPresenter;
        private readonly AdornerLayer adornerLayer;
        private double left;
        private double top;

        public DraggedAdorner(object dragDropData, DataTemplate dragDropTemplate, UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            this.adornerLayer = adornerLayer;
            // Drawn at 70% opacity so the items below stay visible.
            contentPresenter = new ContentPresenter { Content = dragDropData, ContentTemplate = dragDropTemplate, Opacity = 0.7 };
            IsHitTestVisible = false;
            adornerLayer.Add(this);
        }

        public void SetPosition(double left, double top)
        {
            this.left = left;
            this.top = top;
            // Update makes the layer request the desired transform again, which picks up the new
            // offset.
            adornerLayer?.Update(AdornedElement);
        }

        public void Detach() => adornerLayer.Remove(this);

        /// <summary>
        /// The presenter is the adorner's only visual child, whatever the index.
        /// </summary>
        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => contentPresenter;

        protected override Size MeasureOverride(Size constraint)
        {
            contentPresenter.Measure(constraint);
            return contentPresenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            contentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // The left and top offset is added after the base transform.
            result.Children.Add(new TranslateTransform(left, top));
            return result;
        }
    }

    /// <summary>
    /// Draws the line where a dropped item is inserted: before or after the item under the mouse.
    /// </summary>
    internal class InsertionAdorner : Adorner
    {
        /// <summary>
        /// One shared gray pen, 2 units wide, for every insertion line.
        /// </summary>
        private static readonly Pen pen = new Pen(Brushes.Gray, 2);
        private readonly bool isSeparatorHorizontal;
        private readonly bool isInFirstHalf;
        private readonly AdornerLayer adornerLayer;

        public InsertionAdorner(bool isSeparatorHorizontal, bool isInFirstHalf, UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            this.isSeparatorHorizontal = isSeparatorHorizontal;
            this.isInFirstHalf = isInFirstHalf;
            this.adornerLayer = adornerLayer;
            IsHitTestVisible = false;
            adornerLayer.Add(this);
        }

        public void Detach() => adornerLayer.Remove(this);

        protected override void OnRender(DrawingContext drawingContext)
        {
            Size size = AdornedElement.RenderSize;
            Point start, end;
            // Horizontal lines run along the top edge for the first half and along the bottom edge
            // otherwise; for example, on an item 200×20 in the second half the line runs from
            // (0,20) to (200,20). Vertical lines use the left or right edge in the same way.
            if (isSeparatorHorizontal)
            {
                double y = isInFirstHalf ? 0 : size.Height;
                start = new Point(0, y);
                end = new Point(size.Width, y);
            }
            else
            {
                double x = isInFirstHalf ? 0 : size.Width;
                start = new Point(x, 0);
                end = new Point(x, size.Height);
            }
            drawingContext.DrawLine(pen, start, end);
        }
    }
}
