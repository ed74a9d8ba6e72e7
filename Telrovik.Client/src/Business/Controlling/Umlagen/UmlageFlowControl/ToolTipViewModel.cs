using System.Windows.Media;
using Telrovik.BusinessObjects.Business;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Umlagen.UmlageFlowControl
{
    /// <summary>
    /// Tooltip of a band of the allocation flow: the target, its share and the band colour.
    /// </summary>
    internal class ToolTipViewModel : ViewModel
    {
        public ToolTipViewModel(BusinessBaseObjectListDto target, decimal percentage, Brush brush)
        {
            Target = target;
            Percentage = percentage;
            Brush = brush;
        }

        public BusinessBaseObjectListDto Target { get; }

        public decimal Percentage { get; }

        public Brush Brush { get; }

        public override string ToString() => $"{Target}: {Percentage:P2}";
    }
}
