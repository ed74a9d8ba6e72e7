using System.Windows;

namespace Telrovik.Client.Presentation.Print
{
    /// <summary>
    /// A column of a table printed for a field.
    /// </summary>
    public class TablePrintColumn
    {
        public TablePrintColumn(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; }

        public TextAlignment TextAlignment { get; set; } = TextAlignment.Left;
    }
}
