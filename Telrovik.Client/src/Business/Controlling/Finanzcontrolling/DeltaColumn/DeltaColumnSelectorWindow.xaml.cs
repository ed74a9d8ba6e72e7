namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.DeltaColumn
{
    public partial class DeltaColumnSelectorWindow
    {
        /// <summary>
        /// Code-behind for the delta column dialog; its content is declared in the matching XAML file.
        /// </summary>
        public DeltaColumnSelectorWindow()
        {
            InitializeComponent();
        }
    }
}
