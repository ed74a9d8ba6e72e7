/*
 * Registers itself as the DataGridAccessor of whatever view model becomes its DataContext, and
 * unregisters from the old one only if that one still points at this grid.
 * UpdateDataGridLayoutInfo captures a layout from the live columns, and layouts are applied by
 * matching column headers. BeginColumnChanges and EndColumnChanges nest as a counter: while an
 * exchange is open, a layout set through IDataGridLayoutStore is held back and applied when the
 * outermost exchange ends. Copying adds the registered extra clipboard formats to what the base
 * grid copied.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telrovik.Client.Presentation.AttachedProperties;

namespace Telrovik.Client.Presentation.Controls
{
    /// <summary>
    /// Data grid whose columns can be exchanged in one go and whose layout and sorting the view
    /// model of the list can read and restore (as the list's <see cref="IDataGridAccessor"/>).
    /// </summary>
    public class DataGrid : System.Windows.Controls.DataGrid, IDataGridAccessor, IDataGridLayoutStore
    {
        /// <summary>
        /// Extra clipboard formats with their converters, applied in the order they were
        /// registered.
        /// </summary>
        private readonly List<(string Format, System.Func<IEnumerable<object>, object> Convert)> clipboardFormats = new List<(string, System.Func<IEnumerable<object>, object>)>();
        /// <summary>
        /// Nesting depth of open column exchanges; layouts are deferred while it is above zero.
        /// </summary>
        private int columnChanges;
        /// <summary>
        /// The latest layout set during an exchange; cleared once it has been applied.
        /// </summary>
        private DataGridLayoutInfo pendingLayout;

        public DataGrid()
        {
            DataContextChanged += (s, e) =>
            {
                // The reference check stops this grid from clearing an accessor that the old owner
                // has already handed to another grid.
                if (e.OldValue is IHasDataGridAccessor oldOwner && ReferenceEquals(oldOwner.DataGridAccessor, this))
                    oldOwner.DataGridAccessor = null;
                if (e.NewValue is IHasDataGridAccessor newOwner)
                    newOwner.DataGridAccessor = this;
            };
        }

        public DataGridLayoutInfo DataGridLayoutInfo { get; set; }

        /// <summary>
        /// Copying rows puts also the given format on the clipboard, made from the selected rows.
        /// </summary>
        public void AddClipboardFormat(string format, System.Func<IEnumerable<object>, object> convert) => clipboardFormats.Add((format, convert));

        protected override void OnExecutedCopy(System.Windows.Input.ExecutedRoutedEventArgs args)
        {
            base.OnExecutedCopy(args);
            if (clipboardFormats.Count == 0)
                return;
            // The base copy has already put its formats on the clipboard; they are copied into a
            // new DataObject so the extra formats can be added without losing them.
            IDataObject copied = Clipboard.GetDataObject();
            var data = new DataObject();
            if (copied != null)
                foreach (string format in copied.GetFormats(false))
                    data.SetData(format, copied.GetData(format));
            // The selected rows are turned into an array once, so every converter receives the
            // same rows in the same order.
            var rows = SelectedItems.Cast<object>().ToArray();
            foreach (var (format, convert) in clipboardFormats)
                data.SetData(format, convert(rows));
            Clipboard.SetDataObject(data);
        }

        DataGridLayoutInfo IDataGridLayoutStore.DataGridLayoutInfo
        {
            get => DataGridLayoutInfo;
            set
            {
                DataGridLayoutInfo = value;
                // While an exchange is open, the headers the layout refers to may not be in
                // Columns yet, so applying the layout waits for EndColumnChanges.
                if (columnChanges > 0)
                    pendingLayout = value;
                else
                    ApplyLayout(value);
            }
        }

        /// <summary>
        /// Starts an exchange of the columns; the layout is applied when it ends.
        /// </summary>
        public void BeginColumnChanges() => columnChanges++;

        public void EndColumnChanges()
        {
            // Extra End calls are ignored because the counter never goes below zero. If the public
            // DataGridLayoutInfo setter ran after the store setter, pendingLayout still takes
            // precedence.
            if (columnChanges > 0 && --columnChanges == 0)
            {
                ApplyLayout(pendingLayout ?? DataGridLayoutInfo);
                pendingLayout = null;
            }
        }

        public void UpdateDataGridLayoutInfo()
        {
            // Width is taken from the rendered ActualWidth, and visibility from the attached flag,
            // not from the column's Visibility.
            DataGridLayoutInfo = new DataGridLayoutInfo
            {
                Columns = Columns.Select(c => new DataGridLayoutInfo.ColumnLayoutInfo
                {
                    Header = c.Header?.ToString(),
                    DisplayIndex = c.DisplayIndex,
                    Width = c.ActualWidth,
                    IsVisible = DataGridColumnExtender.GetIsColumnVisibleByDataGridLayoutInfo(c),
                    SortDirection = c.SortDirection
                }).ToList()
            };
        }

        /// <summary>
        /// Only columns with both a sort direction and a sort member path count; the custom sort
        /// comes from columns that implement ICustomSortedColumn and is null otherwise.
        /// </summary>
        public IEnumerable<ColumnSortDescription> GetColumnSortDescriptions() =>
            Columns.Where(c => c.SortDirection.HasValue && c.SortMemberPath != null)
                .Select(c => new ColumnSortDescription(c.SortMemberPath, c.SortDirection.Value, (c as ICustomSortedColumn)?.GetCustomSort()))
                .ToArray();

        private void ApplyLayout(DataGridLayoutInfo layout)
        {
            if (layout == null)
                return;
            // Assigning display indices in ascending order means that each later assignment only
            // moves columns at or after its own index, so the stored order is reached.
            foreach (DataGridLayoutInfo.ColumnLayoutInfo info in layout.Columns.OrderBy(c => c.DisplayIndex))
            {
                // Columns are matched by header text: a stored column with no match is skipped,
                // and with duplicate headers only the first one is changed.
                DataGridColumn column = Columns.FirstOrDefault(c => c.Header?.ToString() == info.Header);
                if (column == null)
                    continue;
                // An index that is not below the current column count is skipped, because DataGrid
                // throws on an out-of-range display index.
                if (info.DisplayIndex < Columns.Count)
                    column.DisplayIndex = info.DisplayIndex;
                // A stored width of zero or less leaves the column's current width in place.
                if (info.Width > 0)
                    column.Width = new DataGridLength(info.Width);
                DataGridColumnExtender.SetIsColumnVisibleByDataGridLayoutInfo(column, info.IsVisible);
                column.Visibility = info.IsVisible ? Visibility.Visible : Visibility.Collapsed;
                column.SortDirection = info.SortDirection;
            }
        }
    }
}
