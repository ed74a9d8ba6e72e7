/*
 * Invoice workflow statuses; None is the default, zero value.
 */
namespace Telrovik.Client.Business.Rechnung.Controls.WorkflowStatus;

internal enum WorkflowStatusType
{
    None,
    Prüfungen,
    RechnungFalschGeprüft,
    RechnungAbgewiesen,
    RechnungZurückgestellt,
    RechnungAnFiBuÜbermittelt,
}
