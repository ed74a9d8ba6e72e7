/*
 * Finds default bank details and payment terms for an ident number, and records new check results.
 * TryGetBankverbindung asks the finance system for the ident's kontos, then falls back to bank
 * details used on Rechnungen already sent to FiBu. TryGetLastZahlungsfristen takes the payment
 * terms of the newest such Rechnung. CreateOrUpdatePrüfungsergebnis adds a result row that carries
 * over the ids of a given result, inside its own repository transaction. AddEventPrüfungsergebnis
 * then raises notifications for reverting and restarting results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Bridges;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.DataModels.Rechnung;
using Telrovik.Finance.Common;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.Utils;
using LinqKit;
using Rechnung = Telrovik.DataModels.Rechnung.Rechnung;
using PrüfungsergebnisResult = Telrovik.DataModels.Rechnung.PrüfungsergebnisResult;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    public partial class RechnungManager : ObjectManager<RechnungManager>, IDisposable
    {
        private bool TryGetBankverbindung(int identNr, out string iban, out string bic)
        {
            var kontos = fiBuManager.FinanceSystem.FindKontos(identNr);

            // If more than one konto is marked preferred, SingleOrDefault throws. A single
            // preferred konto wins over any usage history.
            var preferredKonto = kontos.SingleOrDefault(e => e.IsPreferred);
            if (preferredKonto != null)
            {
                iban = preferredKonto.IBAN;
                bic = preferredKonto.BIC;
                return true;
            }

            // With several kontos and none preferred, the IBAN used most by sent, non-external
            // Rechnungen changed in the last month wins. For example, counts of 5 and 3 pick the
            // first IBAN, while counts of 4 and 4 fall through to false.
            if (kontos.Count() > 1)
            {
                var minDate = DateTime.Now.AddMonths(-1);

                // Grouping and counting run in the database. AsEnumerable moves the match against
                // the in-memory kontos to the client, where string.Equals compares ordinally. Only
                // the top two groups are kept, which is enough to detect a tie.
                var alleRechnungsIbans = rechnungRepository.AllWithoutPermissions()
                    .Where(r => r.IdentNr == identNr &&
                        r.AnFiBuÜbermittelt &&
                        !r.ExternerZahlungsdienstleister &&
                        r.ModifiedAt >= minDate)
                    .GroupBy(r => new { r.IBAN, r.BIC })
                    .Select(g => new { g.Key.IBAN, g.Key.BIC, Count = g.Count() })
                    .AsEnumerable()
                    .Where(u => kontos.Any(k => string.Equals(k.IBAN, u.IBAN))) // SQLite doesn't do case-insensitive string comparisons
                    .OrderByDescending(e => e.Count)
                    .Take(2)
                    .ToArray();

                // returns null if there are exactly two kontos with the same number of usages
                if (alleRechnungsIbans.Any() && (alleRechnungsIbans.Length == 1 || alleRechnungsIbans[0].Count != alleRechnungsIbans[1].Count))
                {
                    iban = alleRechnungsIbans[0].IBAN;
                    bic = alleRechnungsIbans[0].BIC;
                    return true;
                }
            }
            else
            {
                // A lone konto is taken as is, without looking at any Rechnung history.
                if (kontos.Count() == 1)
                {
                    var konto = kontos.Single();
                    iban = konto.IBAN;
                    bic = konto.BIC;
                    return true;
                }

                // Unlike the multi-konto branch, this lookup has no one-month limit. It returns
                // true even if the found Rechnung's IBAN or BIC is null.
                if (!kontos.Any())
                {
                    // This is a shortcut to retrieving the last bank details of a Rechnung. In the case in which the supplier does not exist yet, still show the user the last inputed bank details they made.
                    var recentRechnung = rechnungRepository.AllWithoutPermissions()
                    .Where(r => r.IdentNr == identNr &&
                        r.AnFiBuÜbermittelt &&
                        !r.ExternerZahlungsdienstleister)
                    .OrderByDescending(r => r.ModifiedAt)
                    .FirstOrDefault();

                    if (recentRechnung != null)
                    {
                        iban = recentRechnung.IBAN;
                        bic = recentRechnung.BIC;
                        return true;
                    }
                }
            }

            // Reached on a usage tie, when no recent IBAN matches a konto, or when nothing was
            // found at all.
            iban = null;
            bic = null;
            return false;
        }

        /// <summary>
        /// Uses the most recently created (not modified) Rechnung sent to FiBu for this ident. If
        /// there is none, both tuple items are null and the result is false.
        /// </summary>
        private bool TryGetLastZahlungsfristen(int identNr, out (byte? Zahlungsfrist, KeyValuePair<decimal, byte>[] Skontogrenzen) zahlungsfristen)
        {
            var nonDeletedRechnungen = rechnungRepository.AllWithoutPermissions()
                .Where(r => r.AnFiBuÜbermittelt && r.IdentNr == identNr)
                .OrderByDescending(r => r.CreatedAt);

            // Projecting before FirstOrDefault loads only the deadline and the discount pairs of
            // that one Rechnung.
            var lastValues = nonDeletedRechnungen.Select(r => new
            {
                r.Zahlungsfrist,
                Skontogrenzen = r.Skontogrenzen.Select(g => new { g.SkontoProzent, g.Tage })
            }).FirstOrDefault();

            // Each Skontogrenze becomes a percent-to-days pair. For example, 2 percent within 10
            // days becomes the pair (2, 10).
            zahlungsfristen = (lastValues?.Zahlungsfrist, lastValues?.Skontogrenzen?.ToArray().Select(g => new KeyValuePair<decimal, byte>(g.SkontoProzent, g.Tage)).ToArray());
            return lastValues != null;
        }

        private static readonly string[] rechnungReadOnlyProperties = { "Name", "Betrag", "Währung", "Rechnungsnummer", "Rechnungsdatum", "Buchungstext", "Verantwortlicher" };

        /// <summary>
        /// Built once by reflection: every public AufteilungDto property except the six listed
        /// here, prefixed with the collection name. So a property X becomes "Aufteilungen.X".
        /// </summary>
        private static readonly string[] aufteilungReadOnlyProperties =
            typeof(AufteilungDto).GetProperties()
                .Select(p => p.Name)
                .Where(p => !new[] { nameof(AufteilungDto.Notiz), nameof(AufteilungDto.Tags), nameof(AufteilungDto.HistoryItems), nameof(AufteilungDto.IsReadOnly), nameof(AufteilungDto.CanAudit), nameof(AufteilungDto.Prüfungsergebnisse) }.Contains(p))
                .Select(p => nameof(RechnungDto.Aufteilungen) + "." + p)
                .ToArray();

        /// <summary>
        /// The predicate is built once, when the type is initialized, and shared by all instances.
        /// </summary>
        private static readonly Func<DataModels.Rechnung.Rechnung, bool> areRequiredForWorkflowPropertiesSetFunc = GetAreRequiredForWorkflowPropertiesSetFunc();

        private static readonly object importLockObject = new object();
        
        public void CreateOrUpdatePrüfungsergebnis<T>(T prüfungsergebnis, PrüfungsergebnisResult newResult, string comment = null)
            where T : Prüfungsergebnis, new()
        {
            // The result is saved in its own transaction, so a throw before Commit leaves nothing
            // stored.
            using var transaction = repositoryTransactionFactory.CreateRepositoryTransaction();

            var now = DateTime.Now;

            // creates new Prüfungsergebnis instead of changing the current one as to not overwrite "historic" results 
            var neuesErgebnis = new T
            {
                CheckedById = PersonProvider.CurrentPerson.Id,
                Date = now,
                Comment = comment,
                Result = newResult
            };

            var saveRepo = transaction.GetPermissiveRepository<Prüfungsergebnis>();
            // The switch uses the runtime type of the new T. The passed result must be of the same
            // kind, or an ArgumentOutOfRangeException leaves the transaction uncommitted.
            switch (neuesErgebnis)
            {
                case Aufteilungsprüfungsergebnis aufteilungsErgebnis:
                    {
                        if (prüfungsergebnis is Aufteilungsprüfungsergebnis prüfungsAufteilung)
                        {
                            // copy aufteilung-specific ids from the "previous" Aufteilungsprüfungsergebnis to the new one
                            aufteilungsErgebnis.AufteilungId = prüfungsAufteilung.AufteilungId;
                            aufteilungsErgebnis.AufteilungRechnungId = prüfungsAufteilung.AufteilungRechnungId;
                            aufteilungsErgebnis.AufteilungsprüfungId = prüfungsAufteilung.AufteilungsprüfungId;

                            saveRepo.Save(aufteilungsErgebnis);
                            // Events are keyed by the Rechnung id, here AufteilungRechnungId, so
                            // both branches notify per Rechnung. The event is raised before the
                            // commit.
                            AddEventPrüfungsergebnis(prüfungsAufteilung.AufteilungRechnungId, neuesErgebnis, prüfungsergebnis, newResult);                           
                            break;
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException();
                        }
                    }

                case Rechnungsprüfungsergebnis rechnungsErgebnis:
                    {
                        if (prüfungsergebnis is Rechnungsprüfungsergebnis prüfungsRechnung)
                        {
                            rechnungsErgebnis.RechnungId = prüfungsRechnung.RechnungId;
                            rechnungsErgebnis.RechnungsprüfungId = prüfungsRechnung.RechnungsprüfungId;

                            // The previous result row is left untouched. Only the new row, linked
                            // to the same Rechnung and check, is saved.
                            saveRepo.Save(rechnungsErgebnis);
                            AddEventPrüfungsergebnis(prüfungsRechnung.RechnungId, neuesErgebnis, prüfungsergebnis, newResult);                            
                            break;
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException();
                        }
                    }
                default: throw new ArgumentOutOfRangeException();
            }

            transaction.Commit();
        }

        private void AddEventPrüfungsergebnis(int rechnungId, Prüfungsergebnis newErgebnis, Prüfungsergebnis originalErgebnis, PrüfungsergebnisResult result)
        {
            // Only Aufhebung and Neustart produce a notification. Any other result is saved
            // without an event.
            switch (result)
            {
                case PrüfungsergebnisResult.Aufhebung:
                    notificationManager.AddEventRevertPrüfungsergebnis(rechnungId, PersonProvider.CurrentPerson.Id, newErgebnis, originalErgebnis);
                break;
                case PrüfungsergebnisResult.Neustart:
                    notificationManager.AddEventRestart(rechnungId, PersonProvider.CurrentPerson.Id, newErgebnis, originalErgebnis);
                break;
            }
        }
    }
}
