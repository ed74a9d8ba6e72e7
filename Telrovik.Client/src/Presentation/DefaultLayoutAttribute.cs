using System;
using System.Linq;
using Xceed.Wpf.AvalonDock.Layout;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

namespace Telrovik.Client.Presentation
{
    /// <summary>
    /// Defines a default layout for anchorable views in AvalonDock.
    /// </summary>
    internal sealed class DefaultLayoutAttribute : Attribute
    {
        /// <summary>
        /// Gets and sets the row of the anchorable view.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Gets and sets the layer of the anchorable view.
        /// </summary>
        public int Layer { get; set; }

        /// <summary>
        /// Applies the default layout to the anchorable views in the supplied panel.
        /// </summary>
        public static void ApplyLayout(LayoutPanel rootPanel)
        {
            if (rootPanel == null)
            {
                throw new ArgumentNullException(nameof(rootPanel));
            }

            // Only the first anchorable pane directly under the root panel is rearranged. Without
            // one, the layout is left untouched.
            var anchorablePaneGroup = rootPanel.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
            if (anchorablePaneGroup == null)
            {
                return;
            }

            // This query is lazy. GroupBy below reads every child before any is moved, so moving
            // anchorables into new panes does not disturb the enumeration. Content with no
            // DefaultLayoutAttribute goes to row 0, layer 0.
            var layouts = from c in anchorablePaneGroup.Children
                          select new { LayoutAnchorable = c, LayoutAttribute = c.Content.GetType().GetCustomAttribute<DefaultLayoutAttribute>() }
                          into r
                          select new
                          {
                              LayoutAnchorable = r.LayoutAnchorable,
                              Row = r.LayoutAttribute?.Row ?? 0,
                              Layer = r.LayoutAttribute?.Layer ?? 0
                          };

            rootPanel.RemoveChild(anchorablePaneGroup);
            // The replacement group stacks one pane per row vertically and docks at a fixed 200
            // pixels wide.
            var root = new LayoutAnchorablePaneGroup() { DockWidth = new GridLength(200, GridUnitType.Pixel), Orientation = Orientation.Vertical };
            rootPanel.InsertChildAt(0, root);

            // Rows are visited in ascending order, so each Key is used as an insert index. Row
            // numbers must run 0, 1, 2… without gaps for the index to be valid.
            foreach (var row in layouts.GroupBy(r => r.Row).OrderBy(g => g.Key))
            {
                var rowPane = new LayoutAnchorablePane();
                root.InsertChildAt(row.Key, rowPane);
                // A higher layer comes first in its pane. For example, layers 2, 0, 1 end up
                // ordered 2, 1, 0.
                var items = row.OrderByDescending(c => c.Layer).ToArray();
                for (int i = 0, ii = row.Count(); i < ii; i++)
                {
                    rowPane.InsertChildAt(i, items[i].LayoutAnchorable);
                }
            }
        }
    }
}
