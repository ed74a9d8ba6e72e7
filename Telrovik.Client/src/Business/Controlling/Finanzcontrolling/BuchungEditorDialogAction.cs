/*
 * Lists three editor dialog actions; Duplicate, being first, is the default.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
    public enum BuchungEditorDialogAction
    {
        Duplicate,
        Replace,
        Storno
    }
}
