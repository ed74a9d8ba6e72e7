/*
 * Code-behind for the copy dialog window that FullTransfer names as its view; it only loads the
 * XAML layout.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Interaction logic for FullTransferWindow.xaml
    /// </summary>
    public partial class FullTransferWindow : DialogWindow
    {        
        public FullTransferWindow()
        {
            InitializeComponent();
        }
    }
}
