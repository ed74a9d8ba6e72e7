/*
 * Measures and draws a header for one ControlItem kind: GetRect gives its bounds and Draw paints
 * it at a top-left point.
 */
using Telrovik.Client.Presentation.Editor.ControlItems;
using System.Windows;
using System.Windows.Media;

namespace Telrovik.Client.Presentation.Print
{
    internal interface IControlItemHeaderPrinter<T>
        where T : ControlItem
    {
        Rect GetRect(T controlItem);

        void Draw(T controlItem, DrawingContext context, Point topLeft);
    }
}
