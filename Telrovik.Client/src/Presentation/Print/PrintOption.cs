namespace Telrovik.Client.Presentation.Print
{
    /// <summary>
    /// An option the user can check before printing.
    /// </summary>
    public class PrintOption : ViewModel
    {
        private bool isChecked;

        public PrintOption(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        public override bool HasErrors => false;

        public override string ToString() => Text;
    }

    /// <summary>
    /// Whether a column of a list is printed.
    /// </summary>
    public class ColumnPrintOption : PrintOption
    {
        public ColumnPrintOption(string columnName) : base(columnName)
        {
        }

        public string ColumnName => Text;
    }

    /// <summary>
    /// Whether fields without a value are printed.
    /// </summary>
    public class EmptyControlItemPrintOption : PrintOption
    {
        public EmptyControlItemPrintOption() : base("Leere Felder drucken")
        {
        }
    }
}
