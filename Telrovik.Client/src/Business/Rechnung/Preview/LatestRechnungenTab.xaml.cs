/*
 * Code-behind of the view for LatestRechnungenTabViewModel; it only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Telrovik.Client.Business.Rechnung.Preview
{
    /// <summary>
    /// View for <see cref="LatestRechnungenTabViewModel"/>.
    /// </summary>
    public partial class LatestRechnungenTab : UserControl
    {
        public LatestRechnungenTab()
        {
            InitializeComponent();
        }
    }
}
