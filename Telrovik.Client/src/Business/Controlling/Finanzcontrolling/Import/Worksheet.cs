/*
 * Holds the plain data model of an import file: a named worksheet with its rows, and each row with
 * its cells. For rows read by XlsxReader, a cell's position in Cells equals its spreadsheet column
 * index.
 */
using System.Collections.Generic;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    /// <summary>
    /// A worksheet of an import file as rows of cell values.
    /// </summary>
    internal class Worksheet
    {
        public Worksheet(string name, IEnumerable<Row> rows)
        {
            Name = name;
            Rows = rows;
        }

        public string Name { get; }

        public IEnumerable<Row> Rows { get; }
    }

    internal class Row
    {
        public Row(IList<Cell> cells)
        {
            Cells = cells;
        }

        public IList<Cell> Cells { get; }
    }

    internal class Cell
    {
        public Cell(object value)
        {
            Value = value;
        }

        /// <summary>
        /// Null for an empty cell. Otherwise the value comes from the reader, such as a decimal,
        /// string or bool.
        /// </summary>
        public object Value { get; }
    }
}
