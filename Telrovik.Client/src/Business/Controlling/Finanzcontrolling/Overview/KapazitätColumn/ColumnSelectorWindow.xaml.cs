namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.KapazitätColumn
{
    public partial class ColumnSelectorWindow
    {
        /// <summary>
        /// Code-behind for the capacity column dialog; its content is declared in the matching XAML
        /// file.
        /// </summary>
        public ColumnSelectorWindow()
        {
            InitializeComponent();
        }
    }
}
