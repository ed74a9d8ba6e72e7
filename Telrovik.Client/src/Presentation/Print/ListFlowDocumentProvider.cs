/*
 * GetFlowDocument assembles a flow document in a fixed order: an optional bold title, a header
 * block from a subclass, a table of the chosen columns with a header row group and a body row
 * group, and then a footer block from a subclass. Subclasses change the result through virtual
 * hooks for column widths, header rows, cell visuals, the printed items and the blocks above and
 * below the table. The protected helpers build header cells, a label and value grid, and cell
 * texts the same way the base class does. Rows come from the default collection view of the items
 * source, so the grid's current sorting and filtering carry over to the print.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace Telrovik.Client.Presentation.Print
{
    /// <summary>
    /// Prints the rows of a data grid as a table: the columns checked in the print options, in
    /// their order on screen, with the cell texts the columns' bindings give.
    /// </summary>
    internal class ListFlowDocumentProvider
    {
        /// <summary>
        /// Grid columns offered for printing; they are filtered and ordered again on each
        /// GetFlowDocument call.
        /// </summary>
        private readonly IEnumerable<DataGridColumn> columns;
        private readonly object itemsSource;
        private readonly string title;

        public ListFlowDocumentProvider(IEnumerable<DataGridColumn> columns, object itemsSource, string title)
        {
            this.columns = columns;
            this.itemsSource = itemsSource;
            this.title = title;
        }

        /// <summary>
        /// A label and its value in the grid above the table.
        /// </summary>
        public class HeaderGridRowItem
        {
            public HeaderGridRowItem(string name, string value)
            {
                Name = name;
                Value = value;
            }

            public string Name { get; }

            public string Value { get; }
        }

        public FlowDocument GetFlowDocument(IEnumerable<PrintOption> printOptions)
        {
            // Column options are matched to columns by header text, so a column whose header is
            // null or not in the checked set is left out.
            var checkedColumns = new HashSet<string>(printOptions.OfType<ColumnPrintOption>().Where(o => o.IsChecked).Select(o => o.ColumnName));
            // With no column options at all, every column is printed, and with options but none
            // checked, the table has no columns; options with "Name" checked and "Ort" unchecked
            // keep only the Name column.
            var printColumns = columns
                .Where(c => !printOptions.OfType<ColumnPrintOption>().Any() || checkedColumns.Contains(c.Header?.ToString()))
                .OrderBy(c => c.DisplayIndex)
                .ToArray();

            var document = new FlowDocument { FontFamily = Printer.TableFontFamily, FontSize = 10 };
            if (!string.IsNullOrEmpty(title))
                document.Blocks.Add(new Paragraph(new Run(title)) { FontSize = 16, FontWeight = FontWeights.Bold });
            Block header = GenerateFirstPageHeaderBlock();
            if (header != null)
                document.Blocks.Add(header);

            var table = new Table { CellSpacing = 0 };
            foreach (DataGridColumn column in printColumns)
                AddTableColumn(printColumns, table, column);
            var headerGroup = new TableRowGroup();
            foreach (TableRow row in GetHeaderRows(printColumns))
                headerGroup.Rows.Add(row);
            table.RowGroups.Add(headerGroup);

            // An items source that is not IEnumerable prints no rows; the default view is used
            // when there is one, and the items are turned into an array once.
            var items = (itemsSource is IEnumerable enumerable ? CollectionViewSource.GetDefaultView(enumerable)?.Cast<object>() ?? enumerable.Cast<object>() : Enumerable.Empty<object>()).ToArray();
            var body = new TableRowGroup();
            // The table is passed to CreatePrintItems, so an override can also change the table
            // before the body rows are added.
            foreach (object item in CreatePrintItems(items, printOptions, printColumns, table))
            {
                var row = new TableRow();
                foreach (DataGridColumn column in printColumns)
                    AddCell(item, row, column);
                body.Rows.Add(row);
            }
            table.RowGroups.Add(body);
            document.Blocks.Add(table);

            Block footer = GenerateLastPageFooterBlock(printOptions, printColumns);
            if (footer != null)
                document.Blocks.Add(footer);
            return document;
        }

        protected virtual void AddTableColumn(IEnumerable<DataGridColumn> printColumns, Table table, DataGridColumn column)
        {
            // A column that was never rendered has an ActualWidth of 0 and falls back to automatic
            // width.
            table.Columns.Add(new TableColumn { Width = column.ActualWidth > 0 ? new GridLength(column.ActualWidth) : GridLength.Auto });
        }

        protected virtual IEnumerable<TableRow> GetHeaderRows(IEnumerable<DataGridColumn> printColumns)
        {
            TableRow headerRow = CreateHeaderRow();
            foreach (DataGridColumn column in printColumns)
                headerRow.Cells.Add(CreateTableHeaderCell(column.Header?.ToString()));
            // The base version yields one header row, with the header text of each printed column.
            yield return headerRow;
        }

        protected TableRow CreateHeaderRow() => new TableRow { FontWeight = FontWeights.Bold };

        protected TableCell CreateTableHeaderCell(string text) => CreateTableHeaderCell(new Paragraph(new Run(text)));

        /// <summary>
        /// Header cells get only a bottom border, one unit thick, as the line under the headings.
        /// </summary>
        protected TableCell CreateTableHeaderCell(Block content) =>
            new TableCell(content) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0, 0, 0, 1), Padding = new Thickness(2) };

        /// <summary>
        /// Null, the default, adds nothing above the table; GetFlowDocument adds the block only
        /// when it is not null.
        /// </summary>
        protected virtual Block GenerateFirstPageHeaderBlock() => null;

        protected virtual Block GenerateLastPageFooterBlock(IEnumerable<PrintOption> printOptions, IEnumerable<DataGridColumn> printColumns) => null;

        /// <summary>
        /// A visual for the cell; null prints the text of the column's binding.
        /// </summary>
        protected virtual UIElement GetColumnElement(DataGridColumn column, object item) => null;

        /// <summary>
        /// The objects printed as rows; by default the rows of the grid.
        /// </summary>
        protected virtual IEnumerable<object> CreatePrintItems(IEnumerable<object> items, IEnumerable<PrintOption> printOptions,
            IEnumerable<DataGridColumn> printColumns, Table table) => items;

        protected virtual void AddCell(object item, TableRow row, DataGridColumn column)
        {
            UIElement element = GetColumnElement(column, item);
            // A visual from GetColumnElement is embedded as it is; otherwise the cell holds the
            // text from the column's binding.
            Block content = element != null ? new BlockUIContainer(element) : new Paragraph(new Run(GetCellText(column, item)));
            row.Cells.Add(new TableCell(content) { Padding = new Thickness(2) });
        }

        /// <summary>
        /// The text the column's binding gives for the row.
        /// </summary>
        protected static string GetCellText(DataGridColumn column, object item)
        {
            // A column with no Binding as its clipboard binding prints the item's ToString.
            if (!(column.ClipboardContentBinding is Binding binding))
                return item?.ToString();
            // The binding's path, converter, converter parameter and string format are copied onto
            // a TextBlock outside any visual tree, with the row as its DataContext, so its Text
            // holds the same formatted value as the column; OneTime reads it once.
            var textBlock = new TextBlock { DataContext = item };
            textBlock.SetBinding(TextBlock.TextProperty, new Binding
            {
                Path = binding.Path,
                Converter = binding.Converter,
                ConverterParameter = binding.ConverterParameter,
                StringFormat = binding.StringFormat,
                Mode = BindingMode.OneTime
            });
            return textBlock.Text;
        }

        /// <summary>
        /// Builds a two-column table with bold labels ending in a colon at automatic width and the
        /// values in the rest of the width; ("Kunde", "X") prints "Kunde:" followed by X.
        /// </summary>
        protected Block GenerateHeaderGrid(IEnumerable<HeaderGridRowItem> items)
        {
            var table = new Table { CellSpacing = 0 };
            table.Columns.Add(new TableColumn { Width = GridLength.Auto });
            table.Columns.Add(new TableColumn());
            var group = new TableRowGroup();
            foreach (HeaderGridRowItem item in items)
            {
                var row = new TableRow();
                row.Cells.Add(new TableCell(new Paragraph(new Run(item.Name + ":") { FontWeight = FontWeights.Bold })));
                row.Cells.Add(new TableCell(new Paragraph(new Run(item.Value))));
                group.Rows.Add(row);
            }
            table.RowGroups.Add(group);
            return table;
        }
    }
}
