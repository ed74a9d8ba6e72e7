using System.Windows;

namespace Telrovik.Client.Presentation.Export
{
    /// <summary>
    /// A column of a <see cref="Table"/> exported to Excel: caption, number format, alignment,
    /// width and the limits outside of which a value is marked.
    /// </summary>
    class Column
    {
        public Column(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; }

        public DataType DataType { get; set; }

        /// <summary>
        /// Excel number format; takes precedence over the format of the data type.
        /// </summary>
        public string Format { get; set; }

        public object ConditionalFormatLower { get; set; }

        public object ConditionalFormatUpper { get; set; }

        public TextAlignment? TextAlignment { get; set; }

        public double Width { get; set; } = double.NaN;

        public bool IsVisible { get; set; } = true;

        public bool AutoFit { get; set; }
    }

    /// <summary>
    /// A cell value of a <see cref="Table.Row"/> with its formatting; the value is resolved for
    /// the sheet cell it is written to, so a formula can refer to its neighbours.
    /// </summary>
    class Cell
    {
        public Cell(object value) : this(_ => value)
        {
        }

        public Cell(System.Func<ExcelCell, object> resolver)
        {
            Resolver = resolver;
        }

        public System.Func<ExcelCell, object> Resolver { get; }

        public int Intendation { get; set; }

        public int ColumnSpan { get; set; } = 1;

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public string Comment { get; set; }

        public TextAlignment TextAlignment { get; set; } = TextAlignment.Left;
    }

    /// <summary>
    /// Position of a cell of the sheet, one-based.
    /// </summary>
    struct ExcelCell
    {
        public ExcelCell(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }

        public int Column { get; }

        /// <summary>
        /// The letters of a sheet column, e.g. 1 gives "A", 27 gives "AA".
        /// </summary>
        public static string GetColumnIndex(int column)
        {
            string letters = string.Empty;
            for (int c = column; c > 0; c = (c - 1) / 26)
                letters = (char)('A' + (c - 1) % 26) + letters;
            return letters;
        }
    }
}
