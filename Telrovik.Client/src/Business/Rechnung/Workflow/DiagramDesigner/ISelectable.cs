/*
 * Gives diagram items a settable selection flag.
 */
namespace Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
