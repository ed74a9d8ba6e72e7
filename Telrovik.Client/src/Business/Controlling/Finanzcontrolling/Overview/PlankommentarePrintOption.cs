using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Whether the plan comments are printed as footnotes.
    /// </summary>
    public class PlankommentarePrintOption : PrintOption
    {
        public PlankommentarePrintOption() : base("Kommentare drucken")
        {
        }
    }
}
