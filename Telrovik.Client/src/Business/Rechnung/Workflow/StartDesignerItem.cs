using Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    /// <summary>
    /// Verweis für den Anfang des Graphen.
    /// </summary>
    class StartDesignerItem : DesignerItem
    {
    }
}
