/*
 * Code-behind that only loads the XAML layout of the finish dialog.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.IBL
{
    public partial class FinishAuftragWindow : DialogWindow
    {
        public FinishAuftragWindow()
        {
            InitializeComponent();
        }
    }
}
