/*
 * A designer item that adds no members to its base and differs from it only by type.
 */
using Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    internal class EndDesignerItem : DesignerItem
    {
    }
}
