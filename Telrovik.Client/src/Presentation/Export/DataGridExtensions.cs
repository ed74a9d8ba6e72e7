/*
 * Builds a DataTable from a grid's visible and available columns, ordered by DisplayIndex. Each
 * grid column becomes one column of type object, named C0, C1 and so on and captioned with the
 * grid header. Extended properties store the grid column and, when it can be found from the first
 * row's type, the PropertyInfo at the end of the column's binding path. Rows hold the values read
 * along each path by reflection, or the item's text where a column has no path.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telrovik.Client.Presentation.AttachedProperties;

namespace Telrovik.Client.Presentation.Export
{
    /// <summary>
    /// Copies the rows of a data grid into a table for the export: the visible columns in their
    /// order on screen, each value read through the column's binding path.
    /// </summary>
    internal static class DataGridExtensions
    {
        public static DataTable ToDataTable(this DataGrid dataGrid) => dataGrid.ToDataTable(out _);

        public static DataTable ToDataTable(this DataGrid dataGrid, out IEnumerable<DataGridColumn> dataGridColumns)
        {
            var columns = dataGrid.Columns
                .Where(c => c.Visibility == Visibility.Visible && DataGridColumnExtender.GetIsColumnAvailable(c))
                .OrderBy(c => c.DisplayIndex)
                .ToArray();
            dataGridColumns = columns;
            // The table takes the title of a DocumentViewModel DataContext as its name, and a
            // fixed name otherwise.
            var table = new DataTable(((dataGrid.DataContext as DocumentViewModel)?.Title) ?? "Tabelle");
            if (dataGrid.DataContext is DocumentViewModel document)
            {
                table.ExtendedProperties[ExcelExport.TitleKey] = document.Title;
                table.ExtendedProperties[ExcelExport.SubtitleKey] = document.Subtitle;
            }

            // The grid's placeholder row for new entries is left out, so it does not become an
            // exported row.
            var items = dataGrid.Items.Cast<object>().Where(i => i != CollectionView.NewItemPlaceholder).ToArray();
            // Paths come from each column's clipboard binding; a column whose binding is not a
            // Binding gets a null path.
            var paths = columns.Select(c => (c.ClipboardContentBinding as Binding)?.Path?.Path).ToArray();
            for (int i = 0; i < columns.Length; i++)
            {
                var dataColumn = new DataColumn("C" + i, typeof(object)) { Caption = columns[i].Header?.ToString() };
                dataColumn.ExtendedProperties[ExcelExport.DataGridColumnKey] = columns[i];
                // Only the first row's runtime type is inspected, and with no rows no property is
                // recorded.
                PropertyInfo property = items.Length > 0 && paths[i] != null ? GetProperty(items[0].GetType(), paths[i]) : null;
                if (property != null)
                    dataColumn.ExtendedProperties[ExcelExport.PropertyKey] = property;
                table.Columns.Add(dataColumn);
            }
            foreach (object item in items)
                table.Rows.Add(paths.Select(p => p == null ? item?.ToString() : GetValue(item, p)).ToArray());
            return table;
        }

        private static PropertyInfo GetProperty(System.Type type, string path)
        {
            PropertyInfo property = null;
            // Walks the dotted segments in turn: for "Address.City" it returns the City property
            // of Address's type; once a segment is missing, every step from there on gives null.
            foreach (string name in path.Split('.'))
            {
                property = type?.GetProperty(name);
                type = property?.PropertyType;
            }
            return property;
        }

        private static object GetValue(object item, string path)
        {
            // A null anywhere along the path gives null instead of throwing, and the value is
            // looked up on each object's runtime type.
            foreach (string name in path.Split('.'))
                item = item?.GetType().GetProperty(name)?.GetValue(item);
            return item;
        }
    }
}
