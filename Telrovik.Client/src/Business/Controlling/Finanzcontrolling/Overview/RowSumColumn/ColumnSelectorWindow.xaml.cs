namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.RowSumColumn
{
    public partial class ColumnSelectorWindow
    {
        /// <summary>
        /// Code-behind for the row sum column dialog; its content is declared in the matching XAML file.
        /// </summary>
        public ColumnSelectorWindow()
        {
            InitializeComponent();
        }
    }
}
