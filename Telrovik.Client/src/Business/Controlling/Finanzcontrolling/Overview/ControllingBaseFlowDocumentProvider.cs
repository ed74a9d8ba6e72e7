/*
 * Builds the tree column for printing controlling rows on top of the list printer, which handles
 * the columns, items and title. The protected helper builds one fixed-width grid column per level
 * of a row's parent path. It draws a gray vertical line only at levels where the previous row
 * hangs under the same ancestor, so callers must pass the previous row's path.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Prints controlling rows as a table whose first column shows the tree of the rows.
    /// </summary>
    internal class ControllingBaseFlowDocumentProvider : ListFlowDocumentProvider
    {
        /// <summary>
        /// Width of one tree level in device-independent units; the line is offset by half of it
        /// (8), centering it in the level.
        /// </summary>
        private const double levelWidth = 16;

        public ControllingBaseFlowDocumentProvider(IEnumerable<DataGridColumn> columns, object itemsSource, string title) : base(columns, itemsSource, title)
        {
        }

        /// <summary>
        /// One indent per ancestor; a level the previous row also hangs under continues its tree
        /// line.
        /// </summary>
        protected static FrameworkElement GetParentPathItemsGrid(ParentPathItems parentPathItems, ParentPathItems previousParentPathItems)
        {
            var grid = new Grid();
            // A row without a parent path gets an empty grid, so it has no indent.
            if (parentPathItems == null)
                return grid;

            for (var level = 0; level < parentPathItems.Count; level++)
            {
                grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = new GridLength(levelWidth) });
                // A level continues only if the previous path is at least that deep and holds an
                // equal item there; e.g. previous [A,B] and current [A,C] draw a line at level 0
                // only.
                var continues = previousParentPathItems != null && previousParentPathItems.Count > level && Equals(previousParentPathItems[level], parentPathItems[level]);
                // Every level gets a border so the indent stays, but only a continuing level has a
                // left edge of thickness 1.
                var line = new Border
                {
                    BorderBrush = Brushes.Gray,
                    BorderThickness = new Thickness(continues ? 1 : 0, 0, 0, 0),
                    Margin = new Thickness(levelWidth / 2, 0, 0, 0)
                };
                Grid.SetColumn(line, level);
                grid.Children.Add(line);
            }
            return grid;
        }
    }
}
