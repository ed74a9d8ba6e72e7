using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// View for <see cref="RechnungEditorViewModel"/>: the editor with the Kreditor command and the
    /// preview tabs of the invoice.
    /// </summary>
    public partial class RechnungEditor : UserControl
    {
        public RechnungEditor()
        {
            InitializeComponent();
        }
    }
}
