/*
 * Renders a read-only DataGrid column: each cell is a right-aligned text block holding one
 * hyperlink, and the link target and the visible text are bound separately.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Read-only column of a text block with a hyperlink: Binding gives the link, ContentBinding
    /// the text.
    /// </summary>
    internal class DataGridHyperlinkColumnLight : DataGridBoundColumn
    {
        public Binding ContentBinding { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var run = new Run();
            // Without a ContentBinding the Run stays empty, so the link shows no text.
            if (ContentBinding != null)
                run.SetBinding(Run.TextProperty, ContentBinding);

            var hyperlink = new Hyperlink(run);
            if (Binding != null)
                hyperlink.SetBinding(Hyperlink.NavigateUriProperty, Binding);

            return new TextBlock(hyperlink) { TextAlignment = TextAlignment.Right };
        }

        /// <summary>
        /// Editing returns the same hyperlink element, so the cell never switches to an editor.
        /// </summary>
        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem) => GenerateElement(cell, dataItem);
    }
}
