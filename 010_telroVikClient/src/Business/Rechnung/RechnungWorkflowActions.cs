using System.Linq;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Business.Extensions;
using Telrovik.Client.Business.Rechnung.Controls.WorkflowStatus;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// The state of an invoice in its workflow and the workflow actions it offers, decided from its
    /// DTO as the server decides them: the invoice editor shows the state's annotation and enables
    /// Zurückstellen, Rückstellung aufheben, Neu starten and Abweisen accordingly.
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
        /// The server tells whether the person may restart or reject; a deferred invoice is neither.
        /// </summary>
        public static bool CanReject(RechnungPreviewDto rechnung) =>
            rechnung.CanRestartOrRejectRechnung && rechnung.RückstellungInfo == null;

        /// <summary>
        /// Only a falsely checked invoice is restarted.
        /// </summary>
        public static bool CanRestart(RechnungPreviewDto rechnung) =>
            CanReject(rechnung) && GetStatus(rechnung) == WorkflowStatusType.RechnungFalschGeprüft;

        /// <summary>
        /// An open invoice is deferred by its Verantwortlicher, by a person with full access to its
        /// Abteilung or by one who may audit its current Prüfung.
        /// </summary>
        public static bool CanDefer(RechnungPreviewDto rechnung, int personId) =>
            GetStatus(rechnung) is WorkflowStatusType.None or WorkflowStatusType.Prüfungen
            && (rechnung.Verantwortlicher?.Id == personId || rechnung.HasFullAccessToAbteilung || rechnung.CanAudit
                || rechnung.Aufteilungen?.Any(a => a.CanAudit) == true);

        /// <summary>
        /// The deferral is lifted by the person who deferred the invoice, its Verantwortlicher, a
        /// person with full access to its Abteilung or one who may edit all invoices.
        /// </summary>
        public static bool CanRevertDefer(RechnungPreviewDto rechnung, LoginPersonDto person) =>
            GetStatus(rechnung) == WorkflowStatusType.RechnungZurückgestellt
            && (rechnung.RückstellungInfo.Person?.Id == person.Id || rechnung.Verantwortlicher?.Id == person.Id || rechnung.HasFullAccessToAbteilung
                || person.SatisfiesFunction(Functions.RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions.RechnungenStartenFunctions.AlleRechnungenBearbeiten));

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
