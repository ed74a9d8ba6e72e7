/*
 * Registered as the preview control for SaisonkurveDto objects. Its content is defined entirely in
 * XAML, and the constructor only loads it.
 */
using System.Windows.Controls;
using Telrovik.Client.Business.Base;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.BusinessObjects.Business;

namespace Telrovik.Client.Business.Base
{
    [PreviewControl(typeof(SaisonkurveDto))]
    public partial class SaisonkurveBarGraph : UserControl
    {
        public SaisonkurveBarGraph()
        {
            InitializeComponent();
        }
    }
}
