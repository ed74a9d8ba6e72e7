// Client tests (Telrovik.Client): which state note the invoice editor shows for an invoice.
// RechnungWorkflowActions has no WPF type, so these run under Mono too.
using System;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Business.Rechnung;
using Telrovik.Client.Business.Rechnung.Controls.WorkflowStatus;
using Xunit;

namespace Telrovik.Tests.Client
{
    /// <summary>
    /// Checks which WorkflowStatusType GetStatus chooses for an invoice and the text
    /// GetFalschGeprüftMessage builds from its latest Falsch result. InPrüfung gives a plain
    /// invoice still in the Prüfung Sachlich, and each test changes only the fields it varies, so
    /// the status that wins shows the order of precedence.
    /// </summary>
    public class RechnungWorkflowActionsTests
    {
        private static readonly PrüfungInfo Sachlich = new PrüfungInfo { Id = 7, Name = "Sachlich", Type = PrüfungType.Aufteilung };
        private static readonly PersonListDto Ada = new PersonListDto { Id = 1, Vorname = "Ada", Nachname = "Admin" };
        private static readonly PersonListDto Bea = new PersonListDto { Id = 2, Vorname = "Bea", Nachname = "Bauer" };

        /// <summary>
        /// Every result belongs to the Prüfung Sachlich, which the message names.
        /// </summary>
        private static PrüfungsergebnisDto Ergebnis(PrüfungsergebnisResult result, DateTime date, PersonListDto person, string comment) =>
            new PrüfungsergebnisDto { Result = result, Date = date, Person = person, Prüfung = Sachlich, Comment = comment };

        private static RechnungPreviewDto InPrüfung() => new RechnungPreviewDto { Id = 3, Prüfung = Sachlich, Aufteilungen = new AufteilungDto[0] };

        [Fact]
        public void FalschGeprüftInvoiceNamesItsLatestFalschResult()
        {
            var rechnung = InPrüfung();
            rechnung.IsAnyPrüfungOfRechnungFalse = true;
            // The newest result overall is Ada's Richtig on 4 May, yet the message names Bea's
            // Falsch of 3 May. So only Falsch results count, and the latest one is found across
            // all Aufteilungen.
            rechnung.Aufteilungen = new[]
            {
                new AufteilungDto { Prüfungsergebnisse = new[] { Ergebnis(PrüfungsergebnisResult.Falsch, new DateTime(2024, 5, 1), Ada, "Kostenstelle falsch") } },
                new AufteilungDto { Prüfungsergebnisse = new[] { Ergebnis(PrüfungsergebnisResult.Falsch, new DateTime(2024, 5, 3), Bea, "Betrag falsch"), Ergebnis(PrüfungsergebnisResult.Richtig, new DateTime(2024, 5, 4), Ada, null) } },
            };

            Assert.Equal(WorkflowStatusType.RechnungFalschGeprüft, RechnungWorkflowActions.GetStatus(rechnung));
            // The date is formatted with the current culture's short pattern, and the expected
            // text is built the same way, so the test does not depend on culture.
            Assert.Equal($"Falsch geprüft von Bea Bauer am {new DateTime(2024, 5, 3):d} in der Prüfung Sachlich: Betrag falsch", RechnungWorkflowActions.GetFalschGeprüftMessage(rechnung));
        }

        [Fact]
        public void EndedWorkflowShowsItsEndBeforeTheFalschResultAndADeferral()
        {
            var abgewiesen = InPrüfung();
            abgewiesen.IsAnyPrüfungOfRechnungFalse = true;
            // This invoice has both a false Prüfung and a RejectedInfo, and Abgewiesen wins over
            // Falsch geprüft.
            abgewiesen.RejectedInfo = new RejectedInfo { Person = Ada, Datum = DateTime.Today, Kommentar = "Doppelt" };
            var übermittelt = InPrüfung();
            übermittelt.Prüfung = null;
            übermittelt.AnFiBuÜbermittelt = true;
            // Being sent to the FiBu wins over a RückstellungInfo on the same invoice.
            übermittelt.RückstellungInfo = new RückstellungInfo { Person = Ada, Datum = DateTime.Today, Kommentar = "Rückfrage" };
            var zurückgestellt = InPrüfung();
            // The invoice is still in Prüfung with the same deferral, so Zurückgestellt applies.
            zurückgestellt.RückstellungInfo = übermittelt.RückstellungInfo;

            Assert.Equal(WorkflowStatusType.RechnungAbgewiesen, RechnungWorkflowActions.GetStatus(abgewiesen));
            Assert.Equal(WorkflowStatusType.RechnungAnFiBuÜbermittelt, RechnungWorkflowActions.GetStatus(übermittelt));
            Assert.Equal(WorkflowStatusType.RechnungZurückgestellt, RechnungWorkflowActions.GetStatus(zurückgestellt));
            // With no flag or info set, the status stays at Prüfungen.
            Assert.Equal(WorkflowStatusType.Prüfungen, RechnungWorkflowActions.GetStatus(InPrüfung()));
        }
    }
}
