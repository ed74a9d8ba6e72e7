// Stand-in for the Excel primary interop assembly (Microsoft.Office.Interop.Excel): no Excel is
// started. The application holds workbooks of worksheets in memory; a range is a rectangle (or a
// union of rectangles) of a sheet whose values and formats are kept per cell. SaveAs writes the
// sheet's values as a CSV file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlBordersIndex { xlEdgeLeft = 7, xlEdgeTop = 8, xlEdgeBottom = 9, xlEdgeRight = 10 }

    public enum XlLineStyle { xlContinuous = 1, xlDouble = -4119, xlLineStyleNone = -4142 }

    public enum XlSummaryRow { xlSummaryAbove = 0, xlSummaryBelow = 1 }

    public enum XlFormatConditionType { xlCellValue = 1, xlExpression = 2 }

    public enum XlFormatConditionOperator { xlBetween = 1, xlNotBetween = 2, xlEqual = 3, xlNotEqual = 4, xlGreater = 5, xlLess = 6, xlGreaterEqual = 7, xlLessEqual = 8 }

    public enum XlHAlign { xlHAlignGeneral = 1, xlHAlignLeft = -4131, xlHAlignCenter = -4108, xlHAlignRight = -4152, xlHAlignJustify = -4130 }

    public enum XlAutoFilterOperator { xlAnd = 1, xlOr = 2 }

    public class Application
    {
        /// <summary>
        /// Starts no Excel process, unlike the interop class, which launches Excel.
        /// </summary>
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public bool DisplayAlerts { get; set; }

        public bool ScreenUpdating { get; set; }

        public bool Visible { get; set; }

        public Workbooks Workbooks { get; }

        public Range Union(Range range1, Range range2)
        {
            if (!ReferenceEquals(range1.Worksheet, range2.Worksheet))
                throw new ArgumentException("Ranges of different sheets cannot be united.");
            return new Range(range1.Worksheet, range1.Areas.Concat(range2.Areas));
        }

        public void Quit() => Workbooks.Clear();
    }

    public class Workbooks : List<Workbook>
    {
        private readonly Application application;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        public Workbook Add(object template = null)
        {
            // The template argument is ignored; a new workbook always gets the single sheet made
            // in Workbook's constructor.
            var workbook = new Workbook(application);
            base.Add(workbook);
            return workbook;
        }
    }

    public class Workbook
    {
        internal Workbook(Application application)
        {
            Worksheets = new List<Worksheet> { new Worksheet(application, "Tabelle1") };
        }

        public List<Worksheet> Worksheets { get; }

        public dynamic ActiveSheet => Worksheets[0];

        /// <summary>
        /// Ignores saveChanges and filename and never saves; the workbook also stays in Workbooks,
        /// unlike Excel.
        /// </summary>
        public void Close(object saveChanges = null, object filename = null, object routeWorkbook = null) => Worksheets.Clear();
    }

    /// <summary>
    /// Values and formats of one cell.
    /// </summary>
    internal class CellData
    {
        public object Value;
        public object NumberFormat;
        public object HorizontalAlignment;
        public object IndentLevel;
        public string Comment;
        public readonly Font Font = new Font();
        public readonly Interior Interior = new Interior();
        public readonly Dictionary<XlBordersIndex, Border> Borders = new Dictionary<XlBordersIndex, Border>();
    }

    public class Worksheet
    {
        internal readonly Dictionary<(int Row, int Column), CellData> CellValues = new Dictionary<(int, int), CellData>();
        internal readonly HashSet<int> HiddenRows = new HashSet<int>();
        internal readonly HashSet<int> HiddenColumns = new HashSet<int>();
        internal readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();
        internal readonly List<Area> MergedAreas = new List<Area>();
        internal readonly List<Area> RowGroups = new List<Area>();
        internal readonly List<(Area Area, FormatCondition Condition)> Conditions = new List<(Area, FormatCondition)>();

        internal Worksheet(Application application, string name)
        {
            Application = application;
            Name = name;
            Outline = new Outline();
        }

        public Application Application { get; }

        public string Name { get; set; }

        public Outline Outline { get; }

        /// <summary>
        /// The row of the filter buttons, 0 for none.
        /// </summary>
        public int AutoFilterRow { get; internal set; }

        public Range Cells => new Range(this, new[] { Area.All });

        public Range Rows => new Range(this, new[] { Area.All }, RangeKind.Rows);

        public Range Columns => new Range(this, new[] { Area.All }, RangeKind.Columns);

        public RangeAccessor Range => new RangeAccessor(this);

        internal CellData GetCell(int row, int column)
        {
            if (!CellValues.TryGetValue((row, column), out CellData data))
                CellValues[(row, column)] = data = new CellData();
            return data;
        }

        /// <summary>
        /// Writes the values of the used cells as CSV, one line per row.
        /// </summary>
        public void SaveAs(string filename)
        {
            // Excel's SaveAs saves the whole workbook in a chosen format; this writes only this
            // sheet's values, always as CSV.
            var text = new StringBuilder();
            if (CellValues.Count > 0)
            {
                int rows = CellValues.Keys.Max(k => k.Row), columns = CellValues.Keys.Max(k => k.Column);
                for (int r = 1; r <= rows; r++)
                {
                    var values = Enumerable.Range(1, columns).Select(c => CellValues.TryGetValue((r, c), out CellData d) ? Format(d.Value) : string.Empty);
                    text.AppendLine(string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator, values));
                }
            }
            File.WriteAllText(filename, text.ToString(), Encoding.UTF8);
        }

        private static string Format(object value)
        {
            string text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
            return text.IndexOfAny(new[] { '"', '\n', '\r', CultureInfo.CurrentCulture.TextInfo.ListSeparator[0] }) >= 0 ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
        }
    }

    /// <summary>
    /// The indexed property Range[cell1, cell2] of a sheet.
    /// </summary>
    public class RangeAccessor
    {
        private readonly Worksheet worksheet;

        internal RangeAccessor(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public Range this[object cell1, object cell2 = null]
        {
            get
            {
                // cell1 must be a Range: an address string such as "A1", which Excel accepts,
                // throws InvalidCastException here.
                Area first = ((Range)cell1).Areas[0];
                Area last = cell2 is Range range ? range.Areas[0] : first;
                return new Range(worksheet, new[] { new Area(Math.Min(first.Row1, last.Row1), Math.Min(first.Column1, last.Column1), Math.Max(first.Row2, last.Row2), Math.Max(first.Column2, last.Column2)) });
            }
        }
    }

    public class Outline
    {
        public XlSummaryRow SummaryRow { get; set; } = XlSummaryRow.xlSummaryBelow;

        public int RowLevels { get; private set; }

        public int ColumnLevels { get; private set; }

        public void ShowLevels(object rowLevels = null, object columnLevels = null)
        {
            RowLevels = Convert.ToInt32(rowLevels ?? 0);
            ColumnLevels = Convert.ToInt32(columnLevels ?? 0);
        }
    }

    internal readonly struct Area
    {
        public const int Max = int.MaxValue;

        public static readonly Area All = new Area(1, 1, Max, Max);

        public Area(int row1, int column1, int row2, int column2)
        {
            Row1 = row1;
            Column1 = column1;
            Row2 = row2;
            Column2 = column2;
        }

        public int Row1 { get; }
        public int Column1 { get; }
        public int Row2 { get; }
        public int Column2 { get; }

        public bool Contains(int row, int column) => row >= Row1 && row <= Row2 && column >= Column1 && column <= Column2;
    }

    internal enum RangeKind { Cells, Rows, Columns }

    public class Range
    {
        private readonly RangeKind kind;

        internal Range(Worksheet worksheet, IEnumerable<Area> areas, RangeKind kind = RangeKind.Cells)
        {
            Worksheet = worksheet;
            Areas = areas.ToList();
            this.kind = kind;
        }

        internal List<Area> Areas { get; }

        public Worksheet Worksheet { get; }

        public Application Application => Worksheet.Application;

        public int Row => Areas[0].Row1;

        public int Column => Areas[0].Column1;

        /// <summary>
        /// A cell, row or column of the range, counted from its top left.
        /// </summary>
        public dynamic this[object rowIndex, object columnIndex = null]
        {
            get
            {
                Area area = Areas[0];
                bool noColumn = columnIndex == null || columnIndex == Type.Missing;
                int row = Convert.ToInt32(rowIndex) - 1;
                switch (kind)
                {
                    case RangeKind.Rows when noColumn:
                        return new Range(Worksheet, new[] { new Area(area.Row1 + row, area.Column1, area.Row1 + row, area.Column2) }, RangeKind.Rows);
                    case RangeKind.Columns when noColumn:
                        return new Range(Worksheet, new[] { new Area(area.Row1, area.Column1 + row, area.Row2, area.Column1 + row) }, RangeKind.Columns);
                    default:
                        // With one index Excel counts cells left to right, then down
                        // (Range("A1:C3")[2] is B1); here it counts down the first column, giving
                        // A2.
                        int column = noColumn ? 0 : Convert.ToInt32(columnIndex) - 1;
                        return new Range(Worksheet, new[] { new Area(area.Row1 + row, area.Column1 + column, area.Row1 + row, area.Column1 + column) });
                }
            }
            set => ((Range)this[rowIndex, columnIndex]).Value = value;
        }

        public Range Rows => new Range(Worksheet, Areas, RangeKind.Rows);

        public Range EntireRow => new Range(Worksheet, Areas.Select(a => new Area(a.Row1, 1, a.Row2, Area.Max)), RangeKind.Rows);

        public Range EntireColumn => new Range(Worksheet, Areas.Select(a => new Area(1, a.Column1, Area.Max, a.Column2)), RangeKind.Columns);

        /// <summary>
        /// The value of the top left cell; a two-dimensional array fills the range row by row.
        /// </summary>
        public object Value
        {
            // Always the top left cell's value, where Excel returns a two-dimensional array for a
            // multi-cell range.
            get => Worksheet.CellValues.TryGetValue((Row, Column), out CellData data) ? data.Value : null;
            set
            {
                if (value is object[,] values)
                {
                    // Writes the whole array from the top left cell whatever the range's size;
                    // Excel fills only the range.
                    for (int r = 0; r < values.GetLength(0); r++)
                        for (int c = 0; c < values.GetLength(1); c++)
                            Worksheet.GetCell(Row + r, Column + c).Value = values[r, c];
                }
                else
                {
                    foreach (CellData cell in UsedCells(true))
                        cell.Value = value;
                }
            }
        }

        public object FormulaLocal
        {
            get => Value;
            set => Value = value;
        }

        public object NumberFormat
        {
            get => Get(c => c.NumberFormat);
            set => Set(c => c.NumberFormat = value);
        }

        public object NumberFormatLocal
        {
            get => NumberFormat;
            set => NumberFormat = value;
        }

        public object HorizontalAlignment
        {
            get => Get(c => c.HorizontalAlignment);
            set => Set(c => c.HorizontalAlignment = value);
        }

        public object IndentLevel
        {
            get => Get(c => c.IndentLevel);
            set => Set(c => c.IndentLevel = value);
        }

        public Font Font => new Font(this);

        public Interior Interior => new Interior(this);

        public Borders Borders => new Borders(this);

        public FormatConditions FormatConditions => new FormatConditions(this);

        public object Hidden
        {
            get => kind == RangeKind.Columns ? Worksheet.HiddenColumns.Contains(Column) : Worksheet.HiddenRows.Contains(Row);
            set
            {
                bool hidden = Convert.ToBoolean(value);
                foreach (Area area in Areas)
                {
                    HashSet<int> set = kind == RangeKind.Columns ? Worksheet.HiddenColumns : Worksheet.HiddenRows;
                    int first = kind == RangeKind.Columns ? area.Column1 : area.Row1;
                    int last = kind == RangeKind.Columns ? area.Column2 : area.Row2;
                    // For an unbounded area only indexes already in the set change, so hiding
                    // whole rows or columns hides none, unlike Excel.
                    IEnumerable<int> indexes = last == Area.Max ? set.Where(i => i >= first).ToArray() : Enumerable.Range(first, last - first + 1);
                    foreach (int index in indexes)
                    {
                        if (hidden)
                            set.Add(index);
                        else
                            set.Remove(index);
                    }
                }
            }
        }

        public double ColumnWidth
        {
            get => Worksheet.ColumnWidths.TryGetValue(Column, out double width) ? width : 8.43;
            // Sets only the range's first column, where Excel sets every column of the range.
            set => Worksheet.ColumnWidths[Column] = value;
        }

        public object Merge(object across = null)
        {
            Worksheet.MergedAreas.AddRange(Areas);
            return null;
        }

        public object Group(object start = null, object end = null, object by = null, object periods = null)
        {
            // Arguments are ignored and the areas are always kept as row groups, even for a column
            // range.
            Worksheet.RowGroups.AddRange(Areas);
            return null;
        }

        public object AutoFilter(object field = null, object criteria1 = null, XlAutoFilterOperator @operator = XlAutoFilterOperator.xlAnd, object criteria2 = null, object visibleDropDown = null)
        {
            // Only records the header row; no rows are filtered by the criteria, unlike Excel.
            Worksheet.AutoFilterRow = Row;
            return null;
        }

        /// <summary>
        /// Copies the top row's values into the rows below.
        /// </summary>
        public object FillDown()
        {
            // Copies values only, not formats, where Excel's FillDown copies both.
            foreach (Area area in Areas)
                for (int c = area.Column1; c <= area.Column2; c++)
                {
                    object value = Worksheet.CellValues.TryGetValue((area.Row1, c), out CellData top) ? top.Value : null;
                    for (int r = area.Row1 + 1; r <= area.Row2; r++)
                        Worksheet.GetCell(r, c).Value = value;
                }
            return null;
        }

        public object AutoFit()
        {
            // Width is the longest text length plus one, not measured text: longest value "12345"
            // gives 6, an empty column 9.
            foreach (Area area in Areas)
                for (int c = area.Column1; c <= Math.Min(area.Column2, Worksheet.CellValues.Keys.Select(k => k.Column).DefaultIfEmpty(0).Max()); c++)
                    Worksheet.ColumnWidths[c] = Worksheet.CellValues.Where(e => e.Key.Column == c).Select(e => Convert.ToString(e.Value.Value, CultureInfo.CurrentCulture)?.Length ?? 0).DefaultIfEmpty(8).Max() + 1;
            return null;
        }

        public Comment AddComment(object text = null)
        {
            // A second call overwrites the note; Excel throws when the cell already has a comment.
            Worksheet.GetCell(Row, Column).Comment = Convert.ToString(text, CultureInfo.CurrentCulture);
            return new Comment(Convert.ToString(text, CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// The cells of the range that hold data; with <paramref name="create"/> every cell of a
        /// bounded range is created.
        /// </summary>
        internal IEnumerable<CellData> UsedCells(bool create = false)
        {
            foreach (Area area in Areas)
            {
                if (create && area.Row2 != Area.Max && area.Column2 != Area.Max)
                {
                    for (int r = area.Row1; r <= area.Row2; r++)
                        for (int c = area.Column1; c <= area.Column2; c++)
                            yield return Worksheet.GetCell(r, c);
                }
                else
                {
                    foreach (var entry in Worksheet.CellValues.Where(e => area.Contains(e.Key.Row, e.Key.Column)).ToArray())
                        yield return entry.Value;
                }
            }
        }

        private object Get(Func<CellData, object> getter) => Worksheet.CellValues.TryGetValue((Row, Column), out CellData data) ? getter(data) : null;

        private void Set(Action<CellData> setter)
        {
            foreach (CellData cell in UsedCells(true))
                setter(cell);
        }
    }

    public class Font
    {
        private readonly Range range;
        private object bold = false, italic = false, color = 0, size = 11.0;

        internal Font()
        {
        }

        internal Font(Range range)
        {
            this.range = range;
        }

        public object Bold { get => Get(f => f.bold); set => Set(f => f.bold = value); }

        public object Italic { get => Get(f => f.italic); set => Set(f => f.italic = value); }

        public object Color { get => Get(f => f.color); set => Set(f => f.color = value); }

        public dynamic Size { get => Get(f => f.size); set => Set(f => f.size = value); }

        /// <summary>
        /// Reads the first stored cell, in dictionary order rather than top left, or the defaults
        /// when none; Excel gives null for mixed fonts.
        /// </summary>
        private object Get(Func<Font, object> getter) => range == null ? getter(this) : getter(range.UsedCells().FirstOrDefault()?.Font ?? this);

        private void Set(Action<Font> setter)
        {
            if (range == null)
                setter(this);
            else
                foreach (CellData cell in range.UsedCells(true))
                    setter(cell.Font);
        }
    }

    public class Interior
    {
        private readonly Range range;
        private object color;

        internal Interior()
        {
        }

        internal Interior(Range range)
        {
            this.range = range;
        }

        public object Color
        {
            get => range == null ? color : range.UsedCells().FirstOrDefault()?.Interior.color;
            set
            {
                if (range == null)
                    color = value;
                else
                    foreach (CellData cell in range.UsedCells(true))
                        cell.Interior.color = value;
            }
        }
    }

    public class Border
    {
        public object LineStyle { get; set; }
    }

    public class Borders
    {
        private readonly Range range;

        internal Borders(Range range)
        {
            this.range = range;
        }

        public BorderAccessor this[XlBordersIndex index] => new BorderAccessor(range, index);
    }

    /// <summary>
    /// One edge of the borders of a range.
    /// </summary>
    public class BorderAccessor
    {
        private readonly Range range;
        private readonly XlBordersIndex index;

        internal BorderAccessor(Range range, XlBordersIndex index)
        {
            this.range = range;
            this.index = index;
        }

        public object LineStyle
        {
            get => range.UsedCells().FirstOrDefault() is CellData cell && cell.Borders.TryGetValue(index, out Border border) ? border.LineStyle : null;
            set
            {
                // Sets the edge on every cell of the range; Excel sets, say, xlEdgeTop only along
                // the range's top.
                foreach (CellData cell in range.UsedCells(true))
                    cell.Borders[index] = new Border { LineStyle = value };
            }
        }
    }

    public class FormatCondition
    {
        internal FormatCondition(XlFormatConditionType type, XlFormatConditionOperator @operator, object formula1, object formula2)
        {
            Type = type;
            Operator = @operator;
            Formula1 = formula1;
            Formula2 = formula2;
        }

        public XlFormatConditionType Type { get; }

        public XlFormatConditionOperator Operator { get; }

        public object Formula1 { get; }

        public object Formula2 { get; }

        public Font Font { get; } = new Font();
    }

    public class FormatConditions
    {
        private readonly Range range;

        internal FormatConditions(Range range)
        {
            this.range = range;
        }

        public FormatCondition Add(XlFormatConditionType type, object @operator, object formula1, object formula2,
            object string1 = null, object textOperator = null, object dateOperator = null, object scopeType = null)
        {
            var condition = new FormatCondition(type, (XlFormatConditionOperator)@operator, formula1, formula2 == Type.Missing ? null : formula2);
            foreach (Area area in range.Areas)
                range.Worksheet.Conditions.Add((area, condition));
            return condition;
        }
    }

    public class Comment
    {
        internal Comment(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
