/*
 * Code-behind for the view named by the CorrespondingView attribute on PrüfungPermissionHistory;
 * it only loads the content defined in XAML.
 */
using Telrovik.Client.Presentation.Windows;
using System.Windows;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    /// <summary>
    /// UserControl für <see cref="PrüfungPermissionHistory"/>.
    /// </summary>
    public partial class PrüfungPermissionHistoryControl : UserControl
    {
        public PrüfungPermissionHistoryControl()
        {
            InitializeComponent();
        }
    }
}
