/*
 * Three diagram symbol kinds; None is the zero and default value.
 */
namespace Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner
{
    public enum ArrowSymbol
    {
        None,
        Arrow,
        Diamond
    }
}
