using System.Windows.Controls;

namespace Telrovik.Client.Business.Rechnung.Preview
{
    /// <summary>
    /// View for the history tabs, <see cref="RechnungHistoryTabViewModel"/> and
    /// <see cref="AufteilungHistoryTabViewModel"/>.
    /// </summary>
    public partial class HistoryTab : UserControl
    {
        public HistoryTab()
        {
            InitializeComponent();
        }
    }
}
