/*
 * Validates an invoice's cost splits (Aufteilungen) before saving, defers an invoice and lifts the
 * deferral, and records check results (Prüfungsergebnisse) that move an invoice through its
 * workflow of checks. CreatePrüfungsergebnis checks the license, the required function and the
 * invoice's current state, then hands off to the overload for a whole-invoice check
 * (Rechnungsprüfung) or for a single-split check (Aufteilungsprüfung). Each overload saves the
 * result and, when the result is Richtig, sets PrüfungId to the next target from
 * workflowNavigator. If there is no next target, it calls CommitRechnungToFiBu. A split check
 * advances only once every current split has a Richtig result for that check. CommitRechnungToFiBu
 * writes the invoice to the finance system and deletes the just-saved result if that step fails;
 * it then freezes the original document and archives the invoice run.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Bridges;
using Telrovik.BusinessLogicLayer.Controlling;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessLogicLayer.Rechnung.Exceptions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Rechnung;
using Telrovik.Finance;
using Telrovik.Repository;
using Telrovik.Shared;
using static Telrovik.Shared.Functions;
using Telrovik.Utils;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Transactions;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    /// <summary>
    /// Verwaltet Rechnungen.
    /// </summary>
    public partial class RechnungManager : ObjectManager<RechnungManager>, IDisposable
    {
        /// <summary>
        /// Überprüft die Aufteilungen einer RechnungDto.
        /// </summary>
        /// <param name="rechnung">Die RechnungDto</param>
        /// <param name="oldRechnung">Version der RechnungDto vor den Änderungen</param>
        private void ValidateAufteilungen(DataModels.Rechnung.Rechnung rechnung, RechnungDto oldRechnung)
        {
            // The checker is told whether the current person has broad access: responsible for the
            // invoice, holding RechnungenStarten, or with Vollzugriff or responsibility on the
            // Abteilung. Comparing the null-conditional result with true treats a missing
            // Abteilung as no access.
            var aufteilungPermissionPrüfer = new AufteilungPermissionPrüfer(kostenartRepository, kostenstelleRepository, kostenträgerRepository, projektRepository, rechnung.VerantwortlicherId == PersonProvider.CurrentPerson.Id || PersonProvider.CurrentPerson.SatisfiesFunction(RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions.RechnungenStarten) || rechnung.Abteilung?.HasVollzugriffOrResponsible(PersonProvider.CurrentPerson) == true);

            // Problems are collected across all splits before anything is thrown, so one message
            // can name every affected split.
            var aufteilungenNichtPermissioniert = new List<string>();
            var nichtExistireendeGrundobjekte = new Dictionary<string, IList<BusinessBaseObject>>();
            var falscheSteuerschlüssel = new List<string>();

            // Splits are numbered from 1 in the order of CurrentAufteilungen, and these labels
            // appear in the messages, e.g. the third split is "Aufteilung 3".
            var i = 1;
            foreach (var aufteilung in rechnung.CurrentAufteilungen)
            {
                var aufteilungName = $"Aufteilung {i}";

                // ValidateAufteilung throws on the first blocked object, so these checks end the
                // whole validation at once, unlike the collected checks below.
                ValidateAufteilung(aufteilung);

                // A new split whose Id matches nothing in oldRechnung yields null; SingleOrDefault
                // throws if two old splits share the Id.
                var oldAufteilung = oldRechnung.Aufteilungen.SingleOrDefault(a => a.Id == aufteilung.Id);
                // Deleted objects and permissions are checked only for new splits or splits where
                // any of the four assignments changed. An unchanged split passes even if its
                // Kostenart was deleted meanwhile or the user lacks permission for it.
                if (oldAufteilung == null || aufteilung.KostenartId != oldAufteilung.Kostenart?.Id || aufteilung.KostenstelleId != oldAufteilung.Kostenstelle?.Id || aufteilung.KostenträgerId != oldAufteilung.Kostenträger?.Id || aufteilung.ProjektId != oldAufteilung.Projekt?.Id)
                {
                    var nonExistingBusinessObjects = new List<BusinessBaseObject>();
                    if (aufteilung.Kostenart?.DeletedAt != null) nonExistingBusinessObjects.Add(aufteilung.Kostenart);
                    if (aufteilung.Kostenstelle?.DeletedAt != null) nonExistingBusinessObjects.Add(aufteilung.Kostenstelle);
                    if (aufteilung.Kostenträger?.DeletedAt != null) nonExistingBusinessObjects.Add(aufteilung.Kostenträger);
                    if (aufteilung.Projekt?.DeletedAt != null) nonExistingBusinessObjects.Add(aufteilung.Projekt);

                    if (nonExistingBusinessObjects.Any())
                    {
                        nichtExistireendeGrundobjekte.Add(aufteilungName, nonExistingBusinessObjects);
                    }

                    if (!aufteilungPermissionPrüfer.IsAufteilungPermissioned(aufteilung)) aufteilungenNichtPermissioniert.Add(aufteilungName);
                }

                // A tax key of the opposite type is rejected: a Netto invoice must not use a
                // Brutto key, and a Brutto invoice must not use a Netto key. A split without a tax
                // key passes.
                if (aufteilung.Steuerschlüssel?.Typ == (rechnung.IsNetto ? DataModels.Controlling.Finanzcontrolling.Steuertyp.Brutto : DataModels.Controlling.Finanzcontrolling.Steuertyp.Netto)) falscheSteuerschlüssel.Add(aufteilungName);

                i++;
            }

            // Only the first category found is thrown, in this order: deleted objects, then tax
            // keys, then permissions.
            if (nichtExistireendeGrundobjekte.Any())
            {
                var errorMsg = "";
                foreach (var nichtExistireendeGrundobjekt in nichtExistireendeGrundobjekte)
                {
                    if (!string.IsNullOrEmpty(errorMsg)) errorMsg += Environment.NewLine;
                    // Example: if split 2 points to a deleted Kostenart and a deleted Projekt, the
                    // line reads "Aufteilung 2: <Kostenart>, <Projekt> existieren nicht mehr."
                    // With one object the verb is "existiert". Lines for different splits are
                    // separated by newlines.
                    errorMsg += $"{nichtExistireendeGrundobjekt.Key}: {string.Join(", ", nichtExistireendeGrundobjekt.Value)} {(nichtExistireendeGrundobjekt.Value.Count() > 1 ? "existieren" : "existiert")} nicht mehr.";
                }
                throw new DtoValidationException("Aufteilungen", errorMsg);
            }

            if (falscheSteuerschlüssel.Any())
            {
                // The verb agrees with the count: one affected split gives "hat", several give
                // "haben".
                throw new DtoValidationException("Steuerschlüssel", $"{falscheSteuerschlüssel.Join(", ", "und")} {(falscheSteuerschlüssel.Count() == 1 ? "hat" : "haben")} einen Steuerschlüssel, der nicht mit der Betragsart der Rechnung übereinstimmt.");
            }

            if (aufteilungenNichtPermissioniert.Any())
            {
                throw new DtoValidationException("Aufteilungen", string.Join(", ", aufteilungenNichtPermissioniert) + ": Für die Grundobjektskombination sind Sie nicht berechtigt.");
            }
        }

        /// <summary>
        /// These checks apply to every current split, whether or not it changed. They throw on the
        /// first violation: a Kostenart not active for Rechnungseingang or planned via Artikel, a
        /// locked Kostenstelle or Kostenträger, or a closed Projekt. Null objects are skipped.
        /// </summary>
        private void ValidateAufteilung(Aufteilung aufteilung)
        {
            if (aufteilung.Kostenart != null)
            {
                if (!aufteilung.Kostenart.Rechnungseingang) throw new DtoValidationException("Kostenart", $"Die Kostenart {aufteilung.Kostenart} ist nicht für den Rechnungseingang aktiv.");
                if (aufteilung.Kostenart.Artikelplanung) throw new DtoValidationException("Kostenart", $"Die Kostenart {aufteilung.Kostenart} wird über Artikel beplant.");
            }

            if (aufteilung.Kostenstelle != null && aufteilung.Kostenstelle.Buchungssperre) throw new DtoValidationException("Kostenstelle", $"Die Kostenstelle {aufteilung.Kostenstelle} ist für Buchungen gesperrt.");
            if (aufteilung.Kostenträger != null && aufteilung.Kostenträger.Buchungssperre) throw new DtoValidationException("Kostenträger", $"Der Kostenträger {aufteilung.Kostenträger} ist für Buchungen gesperrt.");
            if (aufteilung.Projekt != null && aufteilung.Projekt.Abgeschlossen) throw new DtoValidationException("Projekt", $"Das Projekt {aufteilung.Projekt} ist bereits abgeschlossen.");
        }

        /// <summary>
        /// Stellt eine Rechnung temporär zurück. Damit kann eine Rechnung für einen bestimmten Zeitraum aus dem Bearbeitungsprozess genommen werden.
        /// </summary>
        /// <param name="rechnungId">Die Id der Rechnung.</param>
        /// <param name="comment">Der Grund, warum die Rechnung zurückgestellt wird.</param>
        /// <param name="deferDate">Das Datum, bis zu dem die Rechnung zurückgestellt wird.</param>
        [RequiredFunction(FunctionConstants.Rechnungseingang)]
        public void DeferRechnung(int rechnungId, string comment, DateTime? deferDate = null)
        {
            // The license and function checks are invoked explicitly on entry, in addition to the
            // attribute on the method.
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            new RequiredFunctionAttribute(FunctionConstants.Rechnungseingang).OnMethodEntry();

            // Whitespace-only text counts as missing, and it is reported as an
            // ArgumentNullException.
            if (string.IsNullOrWhiteSpace(comment))
                throw new ArgumentNullException(nameof(comment), "Beim Zurückstellen einer Rechnung ist ein Kommentar erforderlich.");

            // The base expectations on the invoice info are asserted before any date check or
            // change.
            GetInfo(rechnungId).Expect.Assert();

            // A null date defers without a deadline. Otherwise the date must lie between now and
            // now plus 90 days, so now plus 91 days throws. Both bounds compare with DateTime.Now
            // including the time of day.
            if (deferDate != null)
            {
                if (deferDate < DateTime.Now)
                    throw new ArgumentOutOfRangeException(nameof(deferDate), "Das Rückstellungsdatum liegt in der Vergangenheit.");

                if (deferDate > DateTime.Now.AddDays(90))
                    throw new ArgumentOutOfRangeException(nameof(deferDate), "Das Rückstellungsdatum liegt mehr als 90 Tage in der Zukunft.");
            }

            var rechnung = rechnungRepository.Get(rechnungId);
            // Deferring is allowed for the responsible person, anyone with Vollzugriff or
            // responsibility on the Abteilung, or anyone who can audit the current check.
            if (rechnung.VerantwortlicherId != PersonProvider.CurrentPerson.Id && rechnung.Abteilung?.HasVollzugriffOrResponsible(PersonProvider.CurrentPerson) != true && !CanAuditCurrentPrüfung(rechnung))
                throw new TelrovikSecurityException("Sie besitzen nicht die notwendigen Rechte, um die Rechnung zurückzustellen.", rechnung);

            // These four fields together form the deferral state; RevertDeferRechnung clears the
            // same four.
            rechnung.RückstellungFrist = deferDate;
            rechnung.RückstellungKommentar = comment;
            rechnung.RückstellungDatum = DateTime.Now;
            rechnung.RückstellungPersonId = PersonProvider.CurrentPerson.Id;

            rechnungRepository.Save(rechnung);

            // The notification is added only after the deferral has been saved.
            notificationManager.AddEventDefer(rechnung.Id, PersonProvider.CurrentPerson.Id);
        }

        /// <summary>
        /// Hebt die Rückstellung einer Rechnung auf.
        /// </summary>
        /// <param name="rechnungId">Die Id der Rechnung.</param>
        [RequiredFunction(FunctionConstants.Rechnungseingang)]
        public void RevertDeferRechnung(int rechnungId)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            new RequiredFunctionAttribute(FunctionConstants.Rechnungseingang).OnMethodEntry();

            // Unlike deferring, lifting the deferral additionally asserts DeferRevertable.
            GetInfo(rechnungId).Expect.DeferRevertable().Assert();
            var rechnung = rechnungRepository.Get(rechnungId) ?? throw new EntityNotFoundException(typeof(DataModels.Rechnung.Rechnung), rechnungId);

            // The deferral status is captured by mapping before the fields are cleared, so the
            // notification can carry the state being removed.
            var status = Mapper.Map<RechnungPreviewDto>(rechnung).RückstellungInfo;

            rechnung.RückstellungFrist = null;
            rechnung.RückstellungKommentar = null;
            rechnung.RückstellungDatum = null;
            rechnung.RückstellungPersonId = null;

            rechnungRepository.Save(rechnung);

            notificationManager.AddEventRevertDefer(rechnung.Id, PersonProvider.CurrentPerson.Id, status);
        }

        /// <summary>
        /// Erstellt ein Prüfungsergebnis und vergibt dabei die ensprechend angegebenen Berechtigungen.
        /// Bei richtiger Prüfung wird die Rechnung an die nächste Prüfung übergeben, bei falscher wird der Rechnungslauf abgeschlossen.
        /// </summary>
        /// <param name="prüfungId">Die Id der Prüfung.</param>
        /// <param name="rechnungId">Die Id der Rechnung.</param>
        /// <param name="aufteilungId">Die Id der Aufteilung (bei Aufteilungsprüfung).</param>
        /// <param name="expectedModifiedAt">Der Zeitstempel der letzten Änderung der Rechnung zum Zeitpunkt, zu dem die Prüfungsinformationen abgerufen wurden.</param>
        /// <param name="result">Das Ergebnis der Prüfung.</param>
        /// <param name="comment">Eine optionale Begründung.</param>
        [RequiredFunction(FunctionConstants.Rechnungseingang)]
        public void CreatePrüfungsergebnis(int prüfungId, int rechnungId, int? aufteilungId, DateTime expectedModifiedAt, BusinessObjects.Rechnung.PrüfungsergebnisResult result, string comment)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            new RequiredFunctionAttribute(FunctionConstants.Rechnungseingang).OnMethodEntry();

            // The cast relies on the business enum and the data enum sharing numeric values.
            var dbResult = (DataModels.Rechnung.PrüfungsergebnisResult)result;
            if (dbResult == DataModels.Rechnung.PrüfungsergebnisResult.Falsch && string.IsNullOrWhiteSpace(comment))
            {
                throw new ArgumentException("Bei einer Falschprüfung muss ein Kommentar angegeben werden.", nameof(comment));
            }

            var info = GetInfo(rechnungId, aufteilungId);
            // Asserts that the invoice is unchanged since expectedModifiedAt, is currently in
            // prüfungId, and has the current person assigned. This rejects stale or concurrent
            // submissions before the duplicate-result check.
            info.Expect.ModifiedAt(expectedModifiedAt).InPrüfung(prüfungId).WithCurrentPersonInPrüfung().Assert();
            if (info.HasErgebnisForPrüfung(prüfungId)) throw new PrüfungsergebnisAlreadyExistsException();
            
            // A dynamic permission skips the object-permission checks in both overloads.
            var hasManualPermission = info.HasDynamicPermission;
            // Splits are loaded in the same query because the split overload looks one up with
            // Single.
            var rechnung = rechnungRepository.All().WithId(rechnungId).Include(r => r.Aufteilungen).SingleOrDefault() ?? throw new EntityNotFoundException(typeof(DataModels.Rechnung.Rechnung), rechnungId);

            DataModels.Rechnung.Prüfungsergebnis prüfungsergebnis;
            // The type of the check decides the overload and whether aufteilungId must be given;
            // any other check type throws NotSupportedException.
            if (info.Prüfung is Rechnungsprüfung)
            {
                if (aufteilungId != null) throw new ArgumentException("Eine Aufteilung wurde angegeben, obwohl es sich bei der Prüfung um eine Rechnungsprüfung handelt.", nameof(aufteilungId));
                prüfungsergebnis = CreatePrüfungsergebnis((Rechnungsprüfung)info.Prüfung, hasManualPermission, rechnung, dbResult, comment);
            }
            else if (info.Prüfung is Aufteilungsprüfung)
            {
                if (aufteilungId == null) throw new ArgumentException("Es wurde keine Aufteilung angegeben, obwohl es sich bei der Prüfung um eine Aufteilungsprüfung handelt.", nameof(aufteilungId));
                prüfungsergebnis = CreatePrüfungsergebnis((Aufteilungsprüfung)info.Prüfung, hasManualPermission, rechnung, aufteilungId.Value, dbResult, comment);
            }
            else throw new NotSupportedException();

            // Only a Falsch result sends a notification. A Richtig result is moved forward inside
            // the overloads.
            if (result == BusinessObjects.Rechnung.PrüfungsergebnisResult.Falsch)
            {
                notificationManager.AddEventFalsch(rechnung.Id, PersonProvider.CurrentPerson.Id, prüfungsergebnis);
            }
        }

        private Rechnungsprüfungsergebnis CreatePrüfungsergebnis(Rechnungsprüfung prüfung, bool dynamicPermission, DataModels.Rechnung.Rechnung rechnung, DataModels.Rechnung.PrüfungsergebnisResult result, string comment)
        {
            // A whole-invoice check needs at least one current split.
            if (!rechnung.CurrentAufteilungen.Any()) throw new InvalidOperationException("Die Rechnung hat keine Aufteilungen.");

            // Object permissions are checked only if the check demands them and no dynamic
            // permission exists. Going by the messages, Single needs at least one permitted split
            // and All needs every split; for any other scope the switch breaks and nothing blocks.
            if (!dynamicPermission && prüfung.RequireObjectPermissions && !HasObjectPermission(rechnung.CurrentAufteilungen, prüfung.AufteilungScope))
            {
                switch (prüfung.AufteilungScope)
                {
                    case DataModels.Rechnung.AufteilungScope.Single:
                        throw new TelrovikSecurityException("Die Rechnung enthält keine Aufteilung, für die Sie berechtigt sind.", rechnung);
                    case DataModels.Rechnung.AufteilungScope.All:
                        throw new TelrovikSecurityException("Sie sind nicht für alle Aufteilungen der Rechnung berechtigt.", rechnung);
                    default:
                        break;
                }
            }

            var ergebnis = new Rechnungsprüfungsergebnis
            {
                RechnungId = rechnung.Id,
                RechnungsprüfungId = prüfung.Id,
                CheckedById = PersonProvider.CurrentPerson.Id,
                Date = DateTime.Now,
                Comment = comment,
                Result = result
            };
            // The result is saved before advancing, so CommitRechnungToFiBu can delete it if the
            // transfer fails.
            ergebnisRepository.Save(ergebnis);

            if (result == DataModels.Rechnung.PrüfungsergebnisResult.Richtig)
            {
                // A next relation with a target moves the invoice on; with none, this was the last
                // check and the invoice goes to finance. A Falsch result changes neither PrüfungId
                // nor the transfer state here.
                if (workflowNavigator.GetNextPrüfungsbeziehung(rechnung) is IHasTarget nextPrüfung)
                {
                    rechnung.PrüfungId = nextPrüfung.TargetId;
                }
                else
                {
                    CommitRechnungToFiBu(rechnung, ergebnis);
                }
            }

            // The invoice is saved in either branch, including after a transfer, which has already
            // saved it once.
            rechnungRepository.Save(rechnung);

            return ergebnis;
        }

        private Aufteilungsprüfungsergebnis CreatePrüfungsergebnis(Aufteilungsprüfung prüfung, bool dynamicPermission, DataModels.Rechnung.Rechnung rechnung, int aufteilungId, DataModels.Rechnung.PrüfungsergebnisResult result, string comment)
        {
            // Single throws if aufteilungId is not among the invoice's loaded splits.
            var aufteilung = rechnung.Aufteilungen.Single(a => a.Id == aufteilungId);
            if (!dynamicPermission && prüfung.RequireObjectPermissions && !RechnungPermissionHandler.IsAufteilungPermissioned(aufteilung, PersonProvider.CurrentPerson))
            {
                throw new TelrovikSecurityException("Sie besitzen nicht die benötigten Berechtigungen, um ein Prüfungsergebnis für diese Aufteilung anzulegen.", aufteilung);
            }
            // The deleted check runs after the permission check, so a user without permission gets
            // the security exception even for a deleted split.
            if (aufteilung.IsDeleted)
                throw new AufteilungDeletedException("Die zu prüfende Aufteilung wurde gelöscht.");

            var ergebnis = new Aufteilungsprüfungsergebnis
            {
                AufteilungRechnungId = rechnung.Id,
                Aufteilung = aufteilung,
                AufteilungId = aufteilungId,
                AufteilungsprüfungId = prüfung.Id,
                CheckedById = PersonProvider.CurrentPerson.Id,
                Date = DateTime.Now,
                Comment = comment,
                Result = result
            };
            ergebnisRepository.Save(ergebnis);

            // Runs after the new result is saved, so the count of results can include it.
            SetNextPrüfungIfAllAufteilungenRichtigGeprüft(rechnung, prüfung, ergebnis);

            rechnungRepository.Save(rechnung);

            return ergebnis;
        }

        private void SetNextPrüfungIfAllAufteilungenRichtigGeprüft(DataModels.Rechnung.Rechnung rechnung, Aufteilungsprüfung aufteilungsprüfung, Aufteilungsprüfungsergebnis aufteilungsprüfungsergebnis = null)
        {
            // Gathers the results of this particular split check among the invoice's current
            // results.
            var ergebnisse = ergebnisRepository.GetCurrentErgebnisse(rechnung.Id).OfType<Aufteilungsprüfungsergebnis>().Where(e => e.AufteilungsprüfungId == aufteilungsprüfung.Id).Select(e => e.Result).ToArray();
            // The invoice moves on only if every result is Richtig and there is one per current
            // split. Example: with 3 splits and 2 Richtig results it waits; a third Richtig moves
            // it on; any Falsch keeps it in place.
            if (ergebnisse.All(e => e == DataModels.Rechnung.PrüfungsergebnisResult.Richtig) && ergebnisse.Length == rechnung.CurrentAufteilungen.Count())
            {
                // Here the next relation must be a Prüfungsbeziehung, whereas the whole-invoice
                // overload accepts any IHasTarget.
                if (workflowNavigator.GetNextPrüfungsbeziehung(rechnung) is Prüfungsbeziehung nextPrüfung)
                {
                    rechnung.PrüfungId = nextPrüfung.TargetId;
                }
                else
                {
                    CommitRechnungToFiBu(rechnung, aufteilungsprüfungsergebnis);
                }
            }
        }

        private void CommitRechnungToFiBu(DataModels.Rechnung.Rechnung rechnung, DataModels.Rechnung.Prüfungsergebnis prüfungsergebnis)
        {
            try
            {
                decimal? exchangeRate = null;

                // Looks for an invoice already sent to finance with the same IdentNr,
                // Rechnungsnummer and year of Rechnungsdatum. Its Sequenznummer goes into the
                // exception.
                var transferredRechnungSequenznummer = rechnungRepository.All().Where(r => r.AnFiBuÜbermittelt && r.IdentNr == rechnung.IdentNr && r.Rechnungsnummer == rechnung.Rechnungsnummer && r.Rechnungsdatum.Value.Year == rechnung.Rechnungsdatum.Value.Year).Select(r => r.Sequenznummer).FirstOrDefault();
                if (transferredRechnungSequenznummer != null) throw new DuplicateRechnungTransferredException(transferredRechnungSequenznummer);

                // For non-EUR invoices a rate is looked up. If none is found, exchangeRate stays
                // null and the invoice is still written.
                if (rechnung.Währung != "EUR")
                {
                    if (ExchangeRateProvider.TryGetExchangeRate(rechnung.Währung, out var rate)) exchangeRate = rate;
                }

                fiBuManager.FinanceSystem.WriteRechnung(rechnung, exchangeRate);

                // Clearing the check ends the workflow, and AnFiBuÜbermittelt makes this invoice
                // count in the duplicate check above for later invoices.
                rechnung.Prüfung = null;
                rechnung.PrüfungId = null;
                rechnung.AnFiBuÜbermittelt = true;
                rechnungRepository.Save(rechnung);
            }
            catch
            {
                // Any failure in the block deletes the just-saved result, even if WriteRechnung
                // already succeeded, so the check can be submitted again. The bare throw keeps the
                // original exception and stack.
                ergebnisRepository.Delete(prüfungsergebnis);

                throw;
            }

            // This runs outside both try blocks, so a failure while freezing propagates as is and
            // the result is kept.
            FreezeOriginalDocument(rechnung, "Übergabe an Fibu");

            try
            {
                // Because the transfer has already happened, an archive failure is wrapped as a
                // partial completion instead of undoing anything.
                ArchiveRechnungslauf(rechnung.Id);
            }
            catch (Exception ex)
            {
                throw new OperationPartiallyCompletedException("Die Rechnung wurde erfolgreich an das Finanzbuchhaltungssystem übermittelt. Bei der Archivierung des Rechnungslaufs kam es jedoch zu einem Fehler.", ex);
            }
        }

        /// <summary>
        /// True if the current person checked any of the invoice's current results.
        /// </summary>
        private bool IsPersonPreviousAuditor(int rechnungId) => ergebnisRepository.GetCurrentErgebnisse(rechnungId).Select(e => e.CheckedById).Contains(PersonProvider.CurrentPerson.Id);
    }
}
