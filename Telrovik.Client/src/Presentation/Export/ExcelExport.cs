/*
 * Exports tabular data into a new Excel workbook through COM interop. The input is a `DataTable`,
 * a `DataGrid` turned into a `DataTable`, or a `Table` business object. `ExportToExcelAsync` runs
 * the export on a thread-pool thread and fills the `workbook` and `worksheet` fields. After that
 * the caller must call either `DisplayResult` or `Save`, which size the columns and then release
 * the COM objects. For `Table` input, values are written in bulk from a 2D array. Bold, italic,
 * merges, indents, comments, formulas, groups and row states collected during filling are applied
 * afterwards. On cancellation, the workbook is closed unsaved and Excel quits.
 */
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.WpfHelpers;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Application = Microsoft.Office.Interop.Excel.Application;
using Color = System.Drawing.Color;
using DataTable = System.Data.DataTable;

namespace Telrovik.Client.Presentation.Export
{
    /// <summary>
    /// Holds one of two sources: `source` (set by the `DataTable` and `DataGrid` constructors) or
    /// `sourceTable` (set by the `Table` constructor). `ExportToExcel` picks the path by checking
    /// whether `sourceTable` is set.
    /// </summary>
    internal class ExcelExport
    {
        /// <summary>
        /// Keys read from `DataColumn.ExtendedProperties`: `PropertyKey` maps to a `PropertyInfo`
        /// whose attributes drive the number format and display text, and `DataTypeKey` maps to a
        /// `DataAnnotations` `DataType` that takes precedence over the property's
        /// `DataTypeAttribute`.
        /// </summary>
        public const string PropertyKey = "Property";
        public const string DataTypeKey = "DataType";
        /// <summary>
        /// Maps to a `DataGridColumn` whose `ActualWidth` and `Visibility` set the Excel column
        /// width and hidden state in `SetColumnsDisplayInfo`.
        /// </summary>
        public const string DataGridColumnKey = "DataGridColumn";
        /// <summary>
        /// An explicit Excel number format on a column; when present, all attribute-based format
        /// detection for that column is skipped.
        /// </summary>
        public const string CellNumberFormatKey = "ExcelCellNumberFormat";
        /// <summary>
        /// These three keys are looked up in the `DataTable`'s own `ExtendedProperties`, and their
        /// string values become merged title rows above the header.
        /// </summary>
        public const string SurtitleKey = "Surtitle";
        public const string SubtitleKey = "Subtitle";
        public const string TitleKey = "Title";
        /// <summary>
        /// Formula strings are expected to use this separator between arguments;
        /// `listSeparatorReplacer` converts it to the current culture's separator.
        /// </summary>
        private const string globalListSeparator = ";";

        /// <summary>
        /// Computed once when the type initializes, so it reflects the culture current at that
        /// moment rather than at export time.
        /// </summary>
        private readonly static string currencyPattern = GetCurrencyPattern();

        private readonly static string systemListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        /// <summary>
        /// Picks a no-op when the separators already match. Otherwise it rewrites, for example,
        /// "=SUM(A1;B1)" into "=SUM(A1,B1)" under a culture whose list separator is ",".
        /// </summary>
        private readonly static Func<string, string> listSeparatorReplacer = globalListSeparator != systemListSeparator ? (s => s.Replace(globalListSeparator, systemListSeparator)) : (s => s);
        private readonly DataTable source;
        private readonly Table sourceTable;
        /// <summary>
        /// Only set by the `DataGrid` constructor; when present, it takes precedence in
        /// `SetColumnsDisplayInfo` over widths stored on `DataTable` columns.
        /// </summary>
        private readonly IEnumerable<DataGridColumn> datagridColumns;
        /// <summary>
        /// Set by either export path and used afterwards by `DisplayResult`, `Save` and
        /// `ReleaseFromExcel`. On cancellation `worksheet` is set back to null, so a later
        /// `FinishUp` throws.
        /// </summary>
        private Workbook workbook;
        private Worksheet worksheet;

        public ExcelExport(DataTable source)
        {
            this.source = source ?? throw new ArgumentNullException(nameof(source));
        }

        public ExcelExport(Table table)
        {
            sourceTable = table ?? throw new ArgumentNullException(nameof(table));
        }

        /// <summary>
        /// Converts the grid with the `ToDataTable` extension and keeps the grid columns it hands
        /// back, so the export later follows the on-screen column widths and visibility.
        /// </summary>
        public ExcelExport(DataGrid datagrid)
        {
            if (datagrid is null)
            {
                throw new ArgumentNullException(nameof(datagrid));
            }

            source = datagrid.ToDataTable(out datagridColumns);
        }

        /// <summary>
        /// Evaluated once; it checks only that the `Excel.Application` ProgID is registered, not
        /// that Excel can actually start.
        /// </summary>
        public static bool IsExcelInstalled { get; } = Type.GetTypeFromProgID("Excel.Application") != null;

        /// <summary>
        /// The token is not passed to `Task.Run`, so cancellation is only noticed at the
        /// checkpoints inside the export. An `OperationCanceledException` from there propagates out
        /// of the awaited task.
        /// </summary>
        public async Task ExportToExcelAsync(CancellationToken cancellationToken, IProgress<int> progress = null)
        {
            await Task.Run(() => ExportToExcel(cancellationToken, progress));
        }

        private void ExportToExcel(CancellationToken cancellationToken, IProgress<int> progress = null)
        {
            if (sourceTable != null)
            {
                ExportTableToExcel(cancellationToken, progress);
            }
            else
            {
                ExportDataTableToExcel(cancellationToken, progress);
            }
        }

        /// <summary>
        /// Builds the sheet top-down: titles, optional header row, column captions with autofilter,
        /// column formats, then the bulk data write. After that it applies per-cell styling,
        /// formula columns, groups and row states, reporting 25, 50, 66, 75 and 100 along the way.
        /// </summary>
        private void ExportTableToExcel(CancellationToken cancellationToken, IProgress<int> progress = null)
        {
            // Every progress checkpoint first throws if cancellation was requested, so
            // cancellation is observed only at these five points and only inside the try block
            // below.
            void ReportProgress(int reportValue)
            {
                cancellationToken.ThrowIfCancellationRequested();
                progress?.Report(reportValue);
            }

            // Excel is kept hidden with screen updating off while the sheet is built;
            // `DisplayResult` turns both back on.
            Application excelApplication = new Application
            {
                DisplayAlerts = true,
                ScreenUpdating = false,
                Visible = false,
            };

            workbook = excelApplication.Workbooks.Add();
            worksheet = workbook.ActiveSheet;

            worksheet.Name = GetValidWorksheetName(sourceTable.Name);
            // Tracks the next free sheet row; each non-empty title and the optional header row
            // advance it by one, and the row it ends on receives the column captions.
            int rowcount = 1;

            AddTitleCell(ref rowcount, sourceTable.Surtitle, sourceTable.Columns.Count);
            AddTitleCell(ref rowcount, sourceTable.Title, sourceTable.Columns.Count, true);
            AddTitleCell(ref rowcount, sourceTable.Subtitle, sourceTable.Columns.Count);

            // Example: surtitle and title set, subtitle blank, header row present: rows 1–2 hold
            // titles, row 3 holds the header row, and captions land on row 4.
            AddHeaderRow(ref rowcount);

            Range firstRow = (Range)worksheet.Rows[rowcount];
            // `offset` is the first data row, directly below the captions; all later ranges are
            // expressed relative to it.
            int offset = rowcount + 1;

            int c = 1;
            foreach (Column column in sourceTable.Columns)
            {
                worksheet.Cells[rowcount, c] = column.Caption;

                Range columnHeaderCell = worksheet.Cells[rowcount, c];
                columnHeaderCell.NumberFormat = "@";
                columnHeaderCell.Borders[XlBordersIndex.xlEdgeBottom].LineStyle = XlLineStyle.xlDouble;
                columnHeaderCell.Font.Bold = true;

                ++c;
            }

            // Calling `AutoFilter` with field 1 and no criteria only turns on the filter
            // drop-downs for the caption row without filtering anything.
            firstRow.AutoFilter(1, Type.Missing, XlAutoFilterOperator.xlAnd, Type.Missing, Type.Missing);

            var columns = sourceTable.Columns.ToArray();

            int total = sourceTable.Rows.Count;

            // Formats are set on the empty data cells before values are written, so text-formatted
            // ("@") columns receive the values as text instead of having them converted.
            FormatColumns(offset, total);

            try
            {
                object[,] data = new object[total, columns.Length];
                // Returns, besides the filled array, the positions of cells needing styling that a
                // bulk array write cannot carry; these are applied one by one below.
                FillDataResult fillDataResult = FillDataFromRows(data, sourceTable.Rows, rowcount, columns.Length, offset);

                ReportProgress(25);

                // With zero rows, the corner cells would be rows `offset` and `offset - 1`, which
                // is why the write below is guarded by `total > 0`.
                Range range = worksheet.Range[worksheet.Cells[offset, 1], worksheet.Cells[offset + total - 1, columns.Length]];

                if (total > 0)
                {
                    // Assigning the whole array at once is a single COM call. Using `FormulaLocal`
                    // means strings beginning with "=" are entered as formulas in Excel's
                    // localized syntax.
                    range.FormulaLocal = data;
                }

                ReportProgress(50);

                // Indents are set once per distinct level over a union of cells rather than cell
                // by cell.
                SetIdentLevel(excelApplication, fillDataResult.IndentCells);

                // Merges a spanned cell to the right across its span, for example a cell at row 6,
                // column 3 with span 3 becomes the merged range C6:E6.
                ForEachCell(fillDataResult.ColumnSpannedCells, (cellRange, span) => cellRange.Worksheet.Range[cellRange, cellRange.Worksheet.Cells[cellRange.Row, cellRange.Column + span - 1]].Merge());

                ForEachCell(fillDataResult.BoldCells, cellRange => cellRange.Font.Bold = true);

                ForEachCell(fillDataResult.ItalicCells, cellRange => cellRange.Font.Italic = true);

                SetComments(fillDataResult.CommentCells);

                ReportProgress(66);

                c = 1;
                foreach (Column column in sourceTable.Columns)
                {
                    if (column is FormulaColumn formulaColumn)
                    {
                        Range formulaRange = worksheet.Range[worksheet.Cells[offset, c], worksheet.Cells[offset + total - 1, c]];
                        // Each reference column's position in `columns` is turned into a column
                        // letter plus the first data row. For example, columns at indexes 0 and 2
                        // with offset 5 give "A5" and "C5", so a formula "={0}*{1}" becomes
                        // "=A5*C5".
                        object[] formulaReferences = formulaColumn.ReferenceColumns.Select(d => (char)('a' + Array.IndexOf(columns, d))).Select(ch => $"{ch}{offset}".ToUpper()).ToArray();
                        Range firstFormulaCell = worksheet.Cells[offset, c];
                        firstFormulaCell.FormulaLocal = string.Format(formulaColumn.Formula, formulaReferences);

                        // With more than one row, `FillDown` copies the first cell's formula down
                        // the column and Excel shifts the relative references, giving "=A6*C6" on
                        // the next row and so on.
                        if (total > 1)
                        {
                            formulaRange.FillDown();
                        }
                    }

                    ++c;
                }

                ReportProgress(75);

                if (sourceTable.Groups.Any())
                {
                    SetGroups(offset);
                }

                // Must run after `SetGroups`: collapsing the outline hides grouped rows, and this
                // call shows again every row whose `IsHidden` is false.
                SetRowVisibility(excelApplication, offset);
                SetRowDeleted(excelApplication, offset);

                ReportProgress(100);
            }
            catch (OperationCanceledException)
            {
                // Closes the workbook without saving and quits Excel. Clearing `worksheet` makes a
                // later `DisplayResult` or `Save` throw "Export has not started."
                ReleaseFromExcel(true);
                worksheet = null;

                throw;
            }
        }

        /// <summary>
        /// Names longer than 31 characters, or null, fall back to "Tabelle". Otherwise each of the
        /// characters : \ / ? * [ ] is replaced by "_", so "Q1/Q2" becomes "Q1_Q2".
        /// </summary>
        private static string GetValidWorksheetName(string name)
        {
            return name == null || name.Length > 31 ? "Tabelle" : string.Join("_", name.Split(':', '\\', '/', '?', '*', '[', ']'));
        }

        /// <summary>
        /// Collects cell positions during `FillDataFromRows` so that styling can be applied after
        /// the bulk value write, keyed by the target sheet cell.
        /// </summary>
        private class FillDataResult
        {
            public Dictionary<ExcelCell, int> IndentCells { get; } = new Dictionary<ExcelCell, int>();

            public List<ExcelCell> BoldCells { get; } = new List<ExcelCell>();

            public List<ExcelCell> ItalicCells { get; } = new List<ExcelCell>();

            public Dictionary<ExcelCell, int> ColumnSpannedCells { get; } = new Dictionary<ExcelCell, int>();

            public List<ExcelCellComment> CommentCells { get; } = new List<ExcelCellComment>();
        }

        /// <summary>
        /// `rowcount` enters as the caption row and is incremented before each row, so the first
        /// data row is `offset` and lands in array row 0. For example, captions at row 4 and
        /// `offset` 5 give sheet row 5 and array index 0.
        /// </summary>
        private static FillDataResult FillDataFromRows(object[,] data, IEnumerable<Table.Row> rows, int rowcount, int numberOfColumns, int offset)
        {
            FillDataResult fillDataResult = new FillDataResult();
            foreach (var r in rows)
            {
                rowcount++;

                // The lambda reads `rowcount`, and `ToArray` runs it immediately, so every cell
                // sees its own row's number and its flags are recorded before the next row starts.
                object[] cellValues = r.CellValues.Select((o, j) =>
                {
                    ExcelCell excelCell = new ExcelCell(rowcount, j + 1);

                    if (o is Cell cell)
                    {
                        if (cell.Intendation > 0)
                        {
                            fillDataResult.IndentCells.Add(excelCell, cell.Intendation);
                        }

                        if (cell.ColumnSpan > 1)
                        {
                            fillDataResult.ColumnSpannedCells.Add(excelCell, cell.ColumnSpan);
                        }

                        if (cell.Bold)
                        {
                            fillDataResult.BoldCells.Add(excelCell);
                        }

                        if (cell.Italic)
                        {
                            fillDataResult.ItalicCells.Add(excelCell);
                        }

                        if (cell.Comment != null)
                        {
                            fillDataResult.CommentCells.Add(new ExcelCellComment(excelCell, cell.Comment));
                        }
                    }

                    return GetFieldValue(o, excelCell);
                }).ToArray();

                // Only the first `numberOfColumns` values of each row are copied into the array;
                // further values are dropped.
                for (int c = 0; c < numberOfColumns; c++)
                {
                    data[rowcount - offset, c] = cellValues[c];
                }
            }

            return fillDataResult;
        }

        private Microsoft.Office.Interop.Excel.Range GetCellRange(ExcelCell excelCell)
        {
            return (Microsoft.Office.Interop.Excel.Range)worksheet.Cells[excelCell.Row, excelCell.Column];
        }

        private void ForEachCell(IEnumerable<ExcelCell> cells, Action<Microsoft.Office.Interop.Excel.Range> action)
        {
            foreach (var cell in cells)
            {
                action(GetCellRange(cell));
            }
        }

        /// <summary>
        /// Passes each cell's integer payload, such as a column span, alongside its range.
        /// </summary>
        private void ForEachCell(IDictionary<ExcelCell, int> cells, Action<Microsoft.Office.Interop.Excel.Range, int> action)
        {
            foreach (var cell in cells)
            {
                action(GetCellRange(cell.Key), cell.Value);
            }
        }

        private class ExcelCellComment
        {
            public ExcelCellComment(ExcelCell excelCell, string comment)
            {
                ExcelCell = excelCell;
                Comment = comment;
            }

            public ExcelCell ExcelCell { get; }

            public string Comment { get; }
        }

        /// <summary>
        /// Adds one Excel comment per recorded cell, using the text from the source cell.
        /// </summary>
        private void SetComments(IEnumerable<ExcelCellComment> excelCellComments)
        {
            foreach (var comment in excelCellComments)
            {
                GetCellRange(comment.ExcelCell).AddComment(comment.Comment);
            }
        }

        /// <summary>
        /// Groups cells by their indent value so each level costs one range union and one property
        /// set. For example, A5 and B7 at level 2 plus A6 at level 1 give two assignments.
        /// </summary>
        private void SetIdentLevel(Application excelApplication, IDictionary<ExcelCell, int> cells)
        {
            var grouping = from c in cells
                           group c by c.Value;

            foreach (var group in grouping)
            {
                int intendation = group.Key;

                GetRangeForCells(excelApplication, group.Select(kvp => kvp.Key)).IndentLevel = intendation;
            }
        }

        /// <summary>
        /// Builds a multi-area range from scattered single cells by folding them together with
        /// `Application.Union`.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Range GetRangeForCells(Application excelApplication, IEnumerable<ExcelCell> cells)
        {
            List<Microsoft.Office.Interop.Excel.Range> ranges = new List<Microsoft.Office.Interop.Excel.Range>();

            foreach (var cell in cells)
            {
                Microsoft.Office.Interop.Excel.Range cellRange = (Microsoft.Office.Interop.Excel.Range)worksheet.Cells[cell.Row, cell.Column];
                ranges.Add(cellRange);
            }

            return UnionRanges(excelApplication, ranges);
        }

        /// <summary>
        /// Applies per-column number format, conditional colouring and horizontal alignment to the
        /// data rows of each column, column index starting at 1.
        /// </summary>
        private void FormatColumns(int offset, int total)
        {
            int c = 1;
            foreach (Column column in sourceTable.Columns)
            {
                Microsoft.Office.Interop.Excel.Range columnRange = worksheet.Range[worksheet.Cells[offset, c], worksheet.Cells[offset + total - 1, c]];

                SetCellFormat(columnRange, column.DataType, column.Format);
                SetConditionalFormat(columnRange, column.ConditionalFormatLower, column.ConditionalFormatUpper);

                if (column.TextAlignment != null)
                {
                    columnRange.HorizontalAlignment = GetAlignment(column.TextAlignment.Value);
                }

                ++c;
            }
        }

        /// <summary>
        /// Each group covers `Size` rows starting `StartRow` rows below the first data row. A group
        /// that Excel refuses is skipped by the empty catch so the remaining groups are still
        /// created.
        /// </summary>
        private void SetGroups(int offset)
        {
            // Places the outline expand/collapse button on the row above each group.
            worksheet.Outline.SummaryRow = XlSummaryRow.xlSummaryAbove;

            foreach (Table.GroupDefinition group in sourceTable.Groups)
            {
                try
                {
                    worksheet.Range[worksheet.Cells[offset + group.StartRow, 1], worksheet.Cells[offset + group.StartRow + group.Size - 1, 1]].Rows.Group();
                }
                catch
                {
                }
            }

            // Collapses the outline to level 1, so every grouped row starts out hidden.
            worksheet.Outline.ShowLevels(1, 0);
        }

        private void SetRowVisibility(Application excelApplication, int offset)
        {
            IEnumerable<int> indexes = GetRowIndexes(r => !r.IsHidden, offset);
            if (TryGetRange(indexes, excelApplication, out Microsoft.Office.Interop.Excel.Range range))
            {
                range.Rows.Hidden = false;
            }
        }

        /// <summary>
        /// Marks deleted rows by greying the font across entire sheet rows, not just the data
        /// columns.
        /// </summary>
        private void SetRowDeleted(Application excelApplication, int offset)
        {
            IEnumerable<int> indexes = GetRowIndexes(r => r.IsDeleted, offset);
            if (TryGetRange(indexes, excelApplication, out Microsoft.Office.Interop.Excel.Range range))
            {
                range.Rows.EntireRow.Font.Color = Color.Gray;
            }
        }

        private class RowBlock
        {
            public RowBlock(int startIndex, int endIndex)
            {
                StartIndex = startIndex;
                EndIndex = endIndex;
            }

            public int StartIndex { get; }

            public int EndIndex { get; }
        }

        /// <summary>
        /// Returns sheet row numbers of matching rows, mapping row index `i` to `offset + i`.
        /// </summary>
        private IEnumerable<int> GetRowIndexes(Func<Table.Row, bool> condition, int offset)
        {
            return Enumerable.Range(0, sourceTable.Rows.Count).Where((i) => condition(sourceTable.Rows[i])).Select((i) => offset + i);
        }

        /// <summary>
        /// Groups indexes with the test `x + 1 == y` and turns each group's first and last index
        /// into a one-column block. For example, 5, 6, 7 and 10 give A5:A7 and A10:A10. It returns
        /// false when there are no indexes, because the union stays null.
        /// </summary>
        private bool TryGetRange(IEnumerable<int> indexes, Application excelApplication, out Microsoft.Office.Interop.Excel.Range range)
        {
            IEnumerable<Microsoft.Office.Interop.Excel.Range> ranges = indexes
                .GroupAdjacentBy((x, y) => x + 1 == y)
                .Select(g => new RowBlock(g.First(), g.Last()))
                .ToArray()
                .Select((r) => (Microsoft.Office.Interop.Excel.Range)worksheet.Range[worksheet.Cells[r.StartIndex, 1], worksheet.Cells[r.EndIndex, 1]]);

            range = UnionRanges(excelApplication, ranges);
            return range != null;
        }

        /// <summary>
        /// An explicit format wins. Otherwise only Text, Currency and Percentage set a format, and
        /// any other `DataType` keeps Excel's default.
        /// </summary>
        private static void SetCellFormat(Microsoft.Office.Interop.Excel.Range range, DataType dataType, string format)
        {
            if (!string.IsNullOrEmpty(format))
            {
                range.NumberFormat = format;

                return;
            }

            switch (dataType)
            {
                case DataType.Text:
                    range.NumberFormat = "@";

                    break;
                case DataType.Currency:
                    range.NumberFormat = currencyPattern;

                    break;
                case DataType.Percentage:
                    range.NumberFormat = "0.00%";

                    break;
            }
        }

        /// <summary>
        /// Colours values outside the given limits: both limits use "not between", only an upper
        /// limit uses "greater than", only a lower limit uses "less than". Example: limits 0 and
        /// 100 colour -5 and 120 but not 50.
        /// </summary>
        private static void SetConditionalFormat(Microsoft.Office.Interop.Excel.Range range, object lowerLimit, object upperLimit)
        {
            Microsoft.Office.Interop.Excel.FormatCondition fc;
            if (lowerLimit != null && upperLimit != null)
            {
                fc = range.FormatConditions.Add(
                    XlFormatConditionType.xlCellValue,
                    XlFormatConditionOperator.xlNotBetween,
                    $"={lowerLimit}",
                    $"={upperLimit}",
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }
            else if (upperLimit != null)
            {
                fc = range.FormatConditions.Add(
                    XlFormatConditionType.xlCellValue,
                    XlFormatConditionOperator.xlGreater,
                    $"={upperLimit}",
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }
            else if (lowerLimit != null)
            {
                fc = range.FormatConditions.Add(
                    XlFormatConditionType.xlCellValue,
                    XlFormatConditionOperator.xlLess,
                    $"={lowerLimit}",
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }
            else
            {
                return;
            }

            // The flagged values get a font colour of RGB 192, 0, 0; without any limit the method
            // has already returned and adds no condition.
            fc.Font.Color = ColorTranslator.ToOle(Color.FromArgb(192, 0, 0));
        }

        /// <summary>
        /// Maps WPF alignments one-to-one and falls back to Excel's general alignment for any other
        /// value.
        /// </summary>
        private static XlHAlign GetAlignment(System.Windows.TextAlignment textAlignment)
        {
            switch (textAlignment)
            {
                case System.Windows.TextAlignment.Center:
                    return XlHAlign.xlHAlignCenter;

                case System.Windows.TextAlignment.Justify:
                    return XlHAlign.xlHAlignJustify;

                case System.Windows.TextAlignment.Left:
                    return XlHAlign.xlHAlignLeft;

                case System.Windows.TextAlignment.Right:
                    return XlHAlign.xlHAlignRight;
            }

            return XlHAlign.xlHAlignGeneral;
        }

        /// <summary>
        /// Unlike the `Table` path, this one reports progress only once, with -1, and checks
        /// cancellation only once, after all data and row colouring are written.
        /// </summary>
        private void ExportDataTableToExcel(CancellationToken cancellationToken, IProgress<int> progress = null)
        {
            if (progress != null)
            {
                progress.Report(-1);
            }

            Application excelApplication = new Application
            {
                DisplayAlerts = true,
                ScreenUpdating = false,
                Visible = false,
            };

            workbook = excelApplication.Workbooks.Add();
            worksheet = workbook.ActiveSheet;

            worksheet.Name = GetValidWorksheetName(source.TableName);
            int rowcount = 1;

            // Titles come from the `DataTable`'s extended properties; a missing or blank title
            // adds no row.
            AddTitleCell(ref rowcount, SurtitleKey);
            AddTitleCell(ref rowcount, TitleKey, true);
            AddTitleCell(ref rowcount, SubtitleKey);

            // `headerRowcount` is the caption row; data occupies rows `headerRowcount + 1` through
            // `headerRowcount + total`.
            int headerRowcount = rowcount;

            int total = source.Rows.Count;

            DisplayAttribute[] displayAttributes = new DisplayAttribute[source.Columns.Count];

            // Write headers
            for (int j = 1; j <= source.Columns.Count; j++)
            {
                DataColumn dataColumn = source.Columns[j - 1];

                // Falls back to `ColumnName` when `Caption` is null or empty.
                worksheet.Cells[rowcount, j] = !string.IsNullOrEmpty(dataColumn.Caption) ? dataColumn.Caption : dataColumn.ColumnName;

                Range headerRange = worksheet.Cells[rowcount, j];
                headerRange.Borders[XlBordersIndex.xlEdgeBottom].LineStyle = XlLineStyle.xlDouble;
                headerRange.Font.Bold = true;

                Range cellRange = (Range)worksheet.Range[worksheet.Cells[headerRowcount + 1, j], worksheet.Cells[headerRowcount + total, j]];

                // Format priority per column: the explicit `CellNumberFormatKey` value, then a "P"
                // percentage display format, then a format derived from the data type and property
                // type.
                if (dataColumn.ExtendedProperties.ContainsKey(CellNumberFormatKey))
                {
                    cellRange.NumberFormat = dataColumn.ExtendedProperties[CellNumberFormatKey];
                }
                else
                {
                    PropertyInfo propertyInfo = (PropertyInfo)dataColumn.ExtendedProperties[PropertyKey];

                    // An explicit `DataTypeKey` entry overrides the property's
                    // `DataTypeAttribute`; either may be absent, leaving the type null.
                    System.ComponentModel.DataAnnotations.DataType? propertyDataType = dataColumn.ExtendedProperties.ContainsKey(DataTypeKey) ? (System.ComponentModel.DataAnnotations.DataType?)dataColumn.ExtendedProperties[DataTypeKey] : propertyInfo?.GetAttribute<DataTypeAttribute>()?.DataType;

                    string displayFormatString = propertyInfo?.GetAttribute<DisplayFormatAttribute>()?.DataFormatString;

                    // Kept per column so `GetFieldValue` can later replace boolean values with the
                    // attribute's `Description`.
                    displayAttributes[j - 1] = propertyInfo?.GetAttribute<DisplayAttribute>();

                    // Single-letter standard date formats such as "d" or "g" are expanded to the
                    // current culture's patterns before use.
                    if ((propertyDataType == System.ComponentModel.DataAnnotations.DataType.Date || propertyDataType == System.ComponentModel.DataAnnotations.DataType.DateTime) && displayFormatString != null)
                    {
                        displayFormatString = GetDateTimeString(displayFormatString);
                    }

                    CultureInfo currentCulture = CultureInfo.CurrentCulture;

                    // Matches "P" or "p" followed by digits; for example, "P2" becomes "0.00" plus
                    // the culture's percent symbol.
                    if (displayFormatString != null && displayFormatString.IndexOf("P", StringComparison.CurrentCultureIgnoreCase) == 0 && int.TryParse(displayFormatString.Substring(1), out int pDigits))
                    {
                        var numberFormat = currentCulture.NumberFormat;

                        cellRange.NumberFormat = "0." + new string('0', pDigits) + numberFormat.PercentSymbol;
                    }
                    else
                    {
                        SetNumberFormatByDataType(cellRange, propertyDataType, displayFormatString, propertyInfo, currentCulture);
                    }
                }
            }

            // Turns on autofilter drop-downs for the caption row without filtering.
            worksheet.Rows[headerRowcount, Type.Missing].AutoFilter(1, Type.Missing, XlAutoFilterOperator.xlAnd, Type.Missing, Type.Missing);

            List<int> deletedRowIndexes = new List<int>();
            List<int> invalidRowIndexes = new List<int>();

            try
            {
                // Each value is converted using the column's declared `DataType`, not its runtime
                // type, together with that column's `DisplayAttribute`.
                object[][] values = source.Rows.Cast<DataRow>().Select((r) => r.ItemArray.Select((v, i) => GetFieldValue(v, source.Columns[i], displayAttributes[i])).ToArray()).ToArray();

                object[,] data = new object[values.Length, source.Columns.Count];

                Range range = worksheet.Range[worksheet.Cells[headerRowcount + 1, 1],
                    worksheet.Cells[headerRowcount + total, source.Columns.Count]];

                for (int r = 0; r < values.Length; r++)
                {
                    for (int c = 0; c < source.Columns.Count; c++)
                    {
                        data[r, c] = values[r][c];
                    }

                    // Row state is carried in `RowError`. Sheet rows are computed as `r +
                    // headerRowcount + 1`, so with captions on row 4 the first data row is row 5.
                    if (source.Rows[r].RowError == "deleted")
                    {
                        deletedRowIndexes.Add(r + headerRowcount + 1);
                    }
                    else if (source.Rows[r].RowError == "invalid")
                    {
                        invalidRowIndexes.Add(r + headerRowcount + 1);
                    }
                }

                // Skipped for an empty table, where the target range would reach back into the
                // caption row.
                if (total > 0)
                {
                    range.Value = data;
                }

                if (TryGetRange(deletedRowIndexes, excelApplication, out Microsoft.Office.Interop.Excel.Range deletedRange))
                {
                    deletedRange.EntireRow.Font.Color = Color.Gray;
                }

                // Invalid rows get an RGB 255, 255, 225 fill across the entire sheet row.
                if (TryGetRange(invalidRowIndexes, excelApplication, out Microsoft.Office.Interop.Excel.Range invalidRange))
                {
                    invalidRange.EntireRow.Interior.Color = Color.FromArgb(255, 255, 225);
                }

                cancellationToken.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException)
            {
                // Cancellation closes the workbook unsaved, quits Excel, and clears `worksheet` so
                // later display or save calls fail.
                ReleaseFromExcel(true);
                worksheet = null;

                throw;
            }
        }

        /// <summary>
        /// The default branch reads `propertyInfo.PropertyType`, so a column reaching it needs a
        /// `PropertyKey` entry. Integer properties get "0", reference types, strings and enums get
        /// text format, and other value types keep Excel's default.
        /// </summary>
        private static void SetNumberFormatByDataType(Microsoft.Office.Interop.Excel.Range cellRange, System.ComponentModel.DataAnnotations.DataType? propertyDataType, string displayFormatString, PropertyInfo propertyInfo, CultureInfo currentCulture)
        {
            switch (propertyDataType)
            {
                // The format is set through `NumberFormatLocal`, after removing quotes and turning
                // 'd' into 't' and 'y' into 'j'. For example, "dd.MM.yyyy" becomes "tt.MM.jjjj".
                case System.ComponentModel.DataAnnotations.DataType.Date when displayFormatString != null:
                    cellRange.NumberFormatLocal = displayFormatString.Replace("'", "").Replace('d', 't').Replace('y', 'j');

                    break;

                case System.ComponentModel.DataAnnotations.DataType.Date:
                    cellRange.NumberFormat = currentCulture.DateTimeFormat.ShortDatePattern;

                    break;

                case System.ComponentModel.DataAnnotations.DataType.Currency:
                    cellRange.NumberFormat = currencyPattern;

                    break;

                case System.ComponentModel.DataAnnotations.DataType.Text:
                    cellRange.NumberFormat = "@";

                    break;

                // `DateTime` properties, or a `DateTime` data type, use the display format if
                // present, else the culture's short date plus short time pattern.
                default:
                    if (((Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType) == typeof(DateTime)) || propertyDataType == System.ComponentModel.DataAnnotations.DataType.DateTime)
                    {
                        if (displayFormatString != null)
                        {
                            cellRange.NumberFormat = displayFormatString;
                        }
                        else
                        {
                            cellRange.NumberFormat = currentCulture.DateTimeFormat.ShortDatePattern + " " + currentCulture.DateTimeFormat.ShortTimePattern;
                        }
                    }
                    else if (propertyInfo.PropertyType == typeof(string) || propertyInfo.PropertyType.IsClass || propertyInfo.PropertyType.IsEnum)
                    {
                        cellRange.NumberFormat = "@";
                    }
                    else if (propertyInfo.PropertyType == typeof(int) || propertyInfo.PropertyType == typeof(int?))
                    {
                        cellRange.NumberFormat = "0";
                    }

                    break;
            }
        }

        /// <summary>
        /// A `Cell` is resolved into its value by its `Resolver`, given the target sheet position.
        /// The value's runtime type then drives conversion.
        /// </summary>
        private static object GetFieldValue(object obj, ExcelCell excelCell)
        {
            if (obj is Cell cell)
            {
                obj = cell.Resolver(excelCell);
            }

            return GetFieldValue(obj, (Type)null);
        }

        /// <summary>
        /// Converts a value into what Excel receives. Null and `DBNull` become empty. Formulas get
        /// the culture list separator. A class type, including object, turns any value into its
        /// string. True booleans become the `Description` when one is set, while false ones stay
        /// empty. `DateTime.MinValue` becomes empty. Enums become display name, description, or
        /// name.
        /// </summary>
        private static object GetFieldValue(object obj, Type type = null, DisplayAttribute displayAttribute = null)
        {
            if (obj == null)
            {
                return null;
            }

            if (obj is DBNull)
            {
                return null;
            }

            if (type == null)
            {
                type = obj.GetType();
            }

            // Only strings starting with "=" are treated as formulas, and this check runs before
            // the class check so they keep the separator replacement.
            if (obj is string s && s.Length > 0 && s[0] == '=')
            {
                return listSeparatorReplacer(s);
            }

            if (type.IsClass)
            {
                return obj.ToString();
            }

            if (type == typeof(bool) && displayAttribute?.Description != null)
            {
                return !(bool)obj ? null : displayAttribute.Description;
            }

            if (obj is DateTime objDateTime && objDateTime == DateTime.MinValue)
            {
                return null;
            }

            // `Enum.ToObject` also accepts the underlying integer, so an int stored in an
            // enum-typed column still maps to its display text.
            if (type.IsEnum)
            {
                Enum enumValue = (Enum)Enum.ToObject(type, obj);

                string display = enumValue.GetDisplay()?.Name;

                return display ?? enumValue.GetDescription() ?? enumValue.ToString();
            }

            return obj;
        }

        private static object GetFieldValue(object obj, DataColumn column, DisplayAttribute displayAttribute)
        {
            return GetFieldValue(obj, column.DataType, displayAttribute);
        }

        /// <summary>
        /// Looks up a title by key in the `DataTable`'s extended properties and writes it only if
        /// the key exists; the value must be a string.
        /// </summary>
        private void AddTitleCell(ref int rowcount, object key, bool main = false)
        {
            if (source.ExtendedProperties.ContainsKey(key))
            {
                AddTitleCell(ref rowcount, (string)source.ExtendedProperties[key], source.Columns.Count, main);
            }
        }

        /// <summary>
        /// Blank content adds nothing and leaves `rowcount` unchanged. Otherwise the title is
        /// merged across `columnCount` columns, made bold, and the row counter advances.
        /// </summary>
        private void AddTitleCell(ref int rowcount, string content, int columnCount, bool main = false)
        {
            if (string.IsNullOrWhiteSpace(content))
            {
                return;
            }

            Microsoft.Office.Interop.Excel.Range startCell = worksheet.Cells[rowcount, 1];
            Microsoft.Office.Interop.Excel.Range endCell = worksheet.Cells[rowcount, columnCount];
            worksheet.Range[startCell, endCell].Merge(Type.Missing);

            worksheet.Cells[rowcount, 1] = content;

            Microsoft.Office.Interop.Excel.Range firstCell = worksheet.Cells[rowcount, 1];
            firstCell.Font.Bold = true;
            if (main)
            {
                // The main title's font grows by 10 points over whatever size the cell already
                // has.
                firstCell.Font.Size += 10;
            }

            ++rowcount;
        }

        /// <summary>
        /// Writes the optional header row from `Table.HeaderRow`. Null cells stay empty, and a cell
        /// with `ColumnSpan` greater than 1 is merged rightward while the positions it covers are
        /// skipped.
        /// </summary>
        private void AddHeaderRow(ref int rowcount)
        {
            if (sourceTable.HeaderRow == null)
            {
                return;
            }

            Table.Row row = sourceTable.HeaderRow;

            int extraColumns = 0;
            for (int c = 0; c < row.CellValues.Count(); c++)
            {
                // For example, a span-3 cell at index 0 merges A:C on this row and sets
                // `extraColumns` to 2, so indexes 1 and 2 are skipped.
                if (extraColumns > 0)
                {
                    --extraColumns;
                    continue;
                }

                Cell cell = row.CellValues[c];
                ExcelCell excelCell = new ExcelCell(rowcount, c + 1);

                if (cell != null)
                {
                    Microsoft.Office.Interop.Excel.Range cellRange = worksheet.Cells[rowcount, c + 1];
                    if (cell.ColumnSpan > 1)
                    {
                        Microsoft.Office.Interop.Excel.Range destinationCellRange = worksheet.Cells[rowcount, c + cell.ColumnSpan];
                        worksheet.Range[cellRange, destinationCellRange].Merge(Type.Missing);

                        extraColumns = cell.ColumnSpan - 1;
                    }

                    worksheet.Cells[rowcount, c + 1] = GetFieldValue(cell, excelCell);

                    Microsoft.Office.Interop.Excel.Range cellObject = (Microsoft.Office.Interop.Excel.Range)worksheet.Cells[rowcount, c + 1];
                    cellObject.Font.Bold = cell.Bold;
                    cellObject.Font.Italic = cell.Italic;

                    cellObject.HorizontalAlignment = GetAlignment(cell.TextAlignment);
                }
            }

            ++rowcount;
        }

        /// <summary>
        /// Shows Excel with the finished sheet and releases this object's COM references without
        /// closing, leaving the workbook open for the user.
        /// </summary>
        public void DisplayResult()
        {
            FinishUp();
            worksheet.Application.Visible = true;
            worksheet.Application.ScreenUpdating = true;
            ReleaseFromExcel();
        }

        /// <summary>
        /// Saves to `path`, then closes the workbook without saving again and quits Excel.
        /// </summary>
        public void Save(string path)
        {
            FinishUp();
            worksheet.SaveAs(path);
            ReleaseFromExcel(true);
        }

        /// <summary>
        /// Both `DisplayResult` and `Save` go through here, so a completed export is required and
        /// column sizing always happens last.
        /// </summary>
        private void FinishUp()
        {
            if (worksheet == null)
            {
                throw new InvalidOperationException("Export has not started.");
            }

            SetColumnsDisplayInfo();
        }

        private void ReleaseFromExcel(bool quit = false)
        {
            // The application object is reached through `worksheet`, so it is taken before the
            // worksheet reference is released.
            Application excelApplication = worksheet.Application;

            Marshal.ReleaseComObject(worksheet);

            if (quit)
            {
                // Closing with `false` discards any unsaved changes; after `Save` the file is
                // already written.
                workbook.Close(false, Type.Missing, Type.Missing);
            }

            Marshal.ReleaseComObject(workbook);

            if (quit)
            {
                excelApplication.Quit();
            }

            Marshal.ReleaseComObject(excelApplication);
        }

        /// <summary>
        /// Column widths come from, in order of priority: the `DataGrid`'s columns,
        /// `DataGridColumn` entries on `DataTable` columns, or the `Table` columns' own width,
        /// visibility and autofit settings.
        /// </summary>
        private void SetColumnsDisplayInfo()
        {
            if (datagridColumns != null)
            {
                int j = 1;
                foreach (DataGridColumn gridColumn in datagridColumns)
                {
                    ExcelExport.SetColumnWidth(worksheet.Columns[j++], gridColumn.ActualWidth, gridColumn.Visibility == Visibility.Visible);
                }
            }
            else if (source != null)
            {
                int j = 1;
                foreach (var column in source.Columns.Cast<DataColumn>())
                {
                    if (column.ExtendedProperties.Contains(ExcelExport.DataGridColumnKey))
                    {
                        DataGridColumn gridColumn = (DataGridColumn)column.ExtendedProperties[ExcelExport.DataGridColumnKey];
                        ExcelExport.SetColumnWidth(worksheet.Columns[j++], gridColumn.ActualWidth, gridColumn.Visibility == Visibility.Visible);
                    }
                }
            }
            else
            {
                int j = 1;
                foreach (var column in this.sourceTable.Columns)
                {
                    SetColumnWidth(worksheet.Columns[j++], column.Width, column.IsVisible, column.AutoFit);
                }
            }
        }

        /// <summary>
        /// The target width is `width / 6`, and adding the difference to the current width sets
        /// exactly that value. For example, 120 gives 20. Autofit ignores `width`, and hidden state
        /// follows `isVisible` either way.
        /// </summary>
        private static void SetColumnWidth(Microsoft.Office.Interop.Excel.Range excelColumn, double width, bool isVisible, bool isAutoWidth = false)
        {
            if (isAutoWidth)
            {
                excelColumn.AutoFit();
            }
            else
            {
                double delta = width / 6 - excelColumn.ColumnWidth;
                excelColumn.ColumnWidth += delta;
            }

            excelColumn.EntireColumn.Hidden = !isVisible;
        }

        /// <summary>
        /// Builds a thousands-grouped currency format from the culture. For example, group size 3,
        /// 2 decimals and symbol "$" give "#,##0.00 $".
        /// </summary>
        private static string GetCurrencyPattern()
        {
            var numberFormat = CultureInfo.CurrentCulture.NumberFormat;
            string decimals = new string('0', numberFormat.CurrencyDecimalDigits);

            string preDecimal = new string('#', numberFormat.CurrencyGroupSizes[0] - 1);

            return "#," + preDecimal + "0." + decimals + " " + numberFormat.CurrencySymbol;
        }

        /// <summary>
        /// Expands standard .NET date format letters into the culture's patterns. For example, "g"
        /// with "M/d/yyyy" and "h:mm tt" gives "M/d/yyyy h:mm tt"; any other string is returned
        /// unchanged.
        /// </summary>
        private static string GetDateTimeString(string format)
        {
            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            switch (format)
            {
                case "d":
                    return currentCulture.DateTimeFormat.ShortDatePattern;
                case "D":
                    return currentCulture.DateTimeFormat.LongDatePattern;
                case "f":
                    return currentCulture.DateTimeFormat.LongDatePattern + " " + currentCulture.DateTimeFormat.ShortTimePattern;
                case "F":
                    return currentCulture.DateTimeFormat.LongDatePattern + " " + currentCulture.DateTimeFormat.LongTimePattern;
                case "g":
                    return currentCulture.DateTimeFormat.ShortDatePattern + " " + currentCulture.DateTimeFormat.ShortTimePattern;
                case "G":
                    return currentCulture.DateTimeFormat.ShortDatePattern + " " + currentCulture.DateTimeFormat.LongTimePattern;
                default:
                    return format;
            }
        }

        /// <summary>
        /// Folds ranges into one multi-area range starting from null, so an empty input yields
        /// null.
        /// </summary>
        private static Microsoft.Office.Interop.Excel.Range UnionRanges(Application excelApplication, IEnumerable<Microsoft.Office.Interop.Excel.Range> ranges)
        {
            Microsoft.Office.Interop.Excel.Range result = null;

            foreach (var range in ranges)
            {
                result = UnionTwoRanges(excelApplication, result, range);
            }

            return result;
        }

        /// <summary>
        /// `Application.Union` needs two real ranges, so a null on either side returns the other
        /// one unchanged.
        /// </summary>
        private static Microsoft.Office.Interop.Excel.Range UnionTwoRanges(Application excelApplication, Microsoft.Office.Interop.Excel.Range range1, Microsoft.Office.Interop.Excel.Range range2)
        {
            if (range1 == null && range2 == null)
            {
                return null;
            }

            if (range1 == null)
            {
                return range2;
            }

            if (range2 == null)
            {
                return range1;
            }

            return excelApplication.Union(range1, range2);
        }
    }
}
