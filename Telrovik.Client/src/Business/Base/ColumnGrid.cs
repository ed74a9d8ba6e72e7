using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Base
{
    /// <summary>
    /// Grid that puts each child into a column of its own; the content columns share the width
    /// equally and a scrollbar column takes only its own width. The columns of the business object
    /// editor scroll together through one shared scrollbar.
    /// </summary>
    public class ColumnGrid : Grid
    {
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);

            ColumnDefinitions.Clear();
            for (var i = 0; i < Children.Count; i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = Children[i] is System.Windows.Controls.Primitives.ScrollBar ? GridLength.Auto : new GridLength(1, GridUnitType.Star) });
                SetColumn(Children[i], i);
            }
        }
    }
}
