// Client tests (010_telroVikClient): which state note and which workflow actions the invoice editor
// offers for an invoice. RechnungWorkflowActions has no WPF type, so these run under Mono too.
using System;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Business.Rechnung;
using Telrovik.Client.Business.Rechnung.Controls.WorkflowStatus;
using Telrovik.Shared;
using Xunit;

namespace Telrovik.Tests.Client
{
    public class RechnungWorkflowActionsTests
    {
        private static readonly PrüfungInfo Sachlich = new PrüfungInfo { Id = 7, Name = "Sachlich", Type = PrüfungType.Aufteilung };
        private static readonly PersonListDto Ada = new PersonListDto { Id = 1, Vorname = "Ada", Nachname = "Admin" };
        private static readonly PersonListDto Bea = new PersonListDto { Id = 2, Vorname = "Bea", Nachname = "Bauer" };

        private static PrüfungsergebnisDto Ergebnis(PrüfungsergebnisResult result, DateTime date, PersonListDto person, string comment) =>
            new PrüfungsergebnisDto { Result = result, Date = date, Person = person, Prüfung = Sachlich, Comment = comment };

        private static RechnungPreviewDto InPrüfung() => new RechnungPreviewDto { Id = 3, Prüfung = Sachlich, Aufteilungen = new AufteilungDto[0] };

        [Fact]
        public void FalschGeprüftInvoiceIsRestartedOrRejectedAndNamesItsLatestFalschResult()
        {
            var rechnung = InPrüfung();
            rechnung.IsAnyPrüfungOfRechnungFalse = true;
            rechnung.CanRestartOrRejectRechnung = true;
            rechnung.Aufteilungen = new[]
            {
                new AufteilungDto { Prüfungsergebnisse = new[] { Ergebnis(PrüfungsergebnisResult.Falsch, new DateTime(2024, 5, 1), Ada, "Kostenstelle falsch") } },
                new AufteilungDto { Prüfungsergebnisse = new[] { Ergebnis(PrüfungsergebnisResult.Falsch, new DateTime(2024, 5, 3), Bea, "Betrag falsch"), Ergebnis(PrüfungsergebnisResult.Richtig, new DateTime(2024, 5, 4), Ada, null) } },
            };

            Assert.Equal(WorkflowStatusType.RechnungFalschGeprüft, RechnungWorkflowActions.GetStatus(rechnung));
            Assert.True(RechnungWorkflowActions.CanRestart(rechnung));
            Assert.True(RechnungWorkflowActions.CanReject(rechnung));
            Assert.False(RechnungWorkflowActions.CanDefer(rechnung, Ada.Id));
            Assert.Equal($"Falsch geprüft von Bea Bauer am {new DateTime(2024, 5, 3):d} in der Prüfung Sachlich: Betrag falsch", RechnungWorkflowActions.GetFalschGeprüftMessage(rechnung));
        }

        [Fact]
        public void EndedWorkflowShowsItsEndBeforeTheFalschResultAndOffersNoAction()
        {
            var abgewiesen = InPrüfung();
            abgewiesen.IsAnyPrüfungOfRechnungFalse = true;
            abgewiesen.RejectedInfo = new RejectedInfo { Person = Ada, Datum = DateTime.Today, Kommentar = "Doppelt" };
            var übermittelt = InPrüfung();
            übermittelt.Prüfung = null;
            übermittelt.AnFiBuÜbermittelt = true;
            übermittelt.Verantwortlicher = Ada;

            Assert.Equal(WorkflowStatusType.RechnungAbgewiesen, RechnungWorkflowActions.GetStatus(abgewiesen));
            Assert.Equal(WorkflowStatusType.RechnungAnFiBuÜbermittelt, RechnungWorkflowActions.GetStatus(übermittelt));
            Assert.False(RechnungWorkflowActions.CanRestart(abgewiesen));
            Assert.False(RechnungWorkflowActions.CanDefer(übermittelt, Ada.Id));
        }

        [Fact]
        public void OpenInvoiceIsDeferredByItsAuditorOrVerantwortlicherOnly()
        {
            var rechnung = InPrüfung();
            rechnung.Verantwortlicher = Ada;
            rechnung.Aufteilungen = new[] { new AufteilungDto { CanAudit = false } };

            Assert.Equal(WorkflowStatusType.Prüfungen, RechnungWorkflowActions.GetStatus(rechnung));
            Assert.True(RechnungWorkflowActions.CanDefer(rechnung, Ada.Id));
            Assert.False(RechnungWorkflowActions.CanDefer(rechnung, Bea.Id));
            rechnung.Aufteilungen = new[] { new AufteilungDto { CanAudit = false }, new AufteilungDto { CanAudit = true } };
            Assert.True(RechnungWorkflowActions.CanDefer(rechnung, Bea.Id));
        }

        [Fact]
        public void DeferredInvoiceIsNotRejectedAndItsDeferralIsLiftedByTheDeferrerOrAnEditorOfAllInvoices()
        {
            var rechnung = InPrüfung();
            rechnung.CanRestartOrRejectRechnung = true;
            rechnung.RückstellungInfo = new RückstellungInfo { Person = Ada, Datum = DateTime.Today, Kommentar = "Rückfrage" };
            var bea = new LoginPersonDto { Id = Bea.Id, Functions = new[] { FunctionConstants.Rechnungseingang } };
            var beaEditsAll = new LoginPersonDto { Id = Bea.Id, Functions = new[] { FunctionConstants.RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions.RechnungenStartenFunctions.AlleRechnungenBearbeiten } };

            Assert.Equal(WorkflowStatusType.RechnungZurückgestellt, RechnungWorkflowActions.GetStatus(rechnung));
            Assert.False(RechnungWorkflowActions.CanReject(rechnung));
            Assert.True(RechnungWorkflowActions.CanRevertDefer(rechnung, new LoginPersonDto { Id = Ada.Id, Functions = new uint[0] }));
            Assert.False(RechnungWorkflowActions.CanRevertDefer(rechnung, bea));
            Assert.True(RechnungWorkflowActions.CanRevertDefer(rechnung, beaEditsAll));
        }
    }
}
