using System.Linq;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Business.Rechnung.Controls.WorkflowStatus;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// The state of an invoice in its workflow, read from its DTO: the invoice editor shows the
    /// state's annotation and offers the workflow actions of the state; whether the person may
    /// carry one out the server decides (CanRestartOrRejectRechnung, else its refusal).
    /// </summary>
    internal static class RechnungWorkflowActions
    {
        /// <summary>
        /// A rejected or transmitted invoice has left the workflow; a Falsch result holds it until
        /// it is restarted or rejected; a deferral pauses it until its Frist.
        /// </summary>
        public static WorkflowStatusType GetStatus(RechnungPreviewDto rechnung) =>
            rechnung.RejectedInfo != null ? WorkflowStatusType.RechnungAbgewiesen
            : rechnung.AnFiBuÜbermittelt ? WorkflowStatusType.RechnungAnFiBuÜbermittelt
            : rechnung.IsAnyPrüfungOfRechnungFalse ? WorkflowStatusType.RechnungFalschGeprüft
            : rechnung.RückstellungInfo != null ? WorkflowStatusType.RechnungZurückgestellt
            : rechnung.Prüfung != null ? WorkflowStatusType.Prüfungen
            : WorkflowStatusType.None;

        /// <summary>
        /// The text of <see cref="AnnotationFalschGeprüft"/>: the latest Falsch result of the
        /// invoice or of one of its Aufteilungen, with its person, date and comment.
        /// </summary>
        public static string GetFalschGeprüftMessage(RechnungPreviewDto rechnung)
        {
            var falsch = (rechnung.Prüfungsergebnisse ?? Enumerable.Empty<PrüfungsergebnisDto>())
                .Concat((rechnung.Aufteilungen ?? Enumerable.Empty<AufteilungDto>()).SelectMany(a => a.Prüfungsergebnisse ?? Enumerable.Empty<PrüfungsergebnisDto>()))
                .Where(e => e.Result == PrüfungsergebnisResult.Falsch)
                .OrderByDescending(e => e.Date)
                .FirstOrDefault();
            return falsch == null
                ? "Die Rechnung wurde falsch geprüft."
                : $"Falsch geprüft von {falsch.Person} am {falsch.Date:d} in der Prüfung {falsch.Prüfung}: {falsch.Comment}";
        }
    }
}
