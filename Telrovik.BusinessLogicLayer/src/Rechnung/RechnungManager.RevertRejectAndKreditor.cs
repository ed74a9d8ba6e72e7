/*
 * Decides whether the current person may audit an invoice or one of its splits, and carries out
 * invoice actions: reverting an audit result, rejecting, restarting, setting the creditor, and
 * listing hand-over targets. Each public method first runs the license-module and function checks,
 * then loads the invoice. Revert and restart write new Prüfungsergebnis rows through
 * CreateNewPrüfungsergebnisForExistings and move Rechnung.PrüfungId, all inside one repository
 * transaction. Reject and SetKreditor save the invoice first and then signal a failed follow-up
 * step with OperationPartiallyCompletedException, so the saved changes stay in place.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Telrovik.BusinessLogicLayer.Archive;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Bridges;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessLogicLayer.Rechnung.Exceptions;
using Telrovik.BusinessLogicLayer.Staff;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using Telrovik.Finance.Common;
using Telrovik.Repository;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    using Rechnung = Telrovik.DataModels.Rechnung.Rechnung;
    using AufteilungScope = Telrovik.DataModels.Rechnung.AufteilungScope;
    using PrüfungsergebnisResult = Telrovik.DataModels.Rechnung.PrüfungsergebnisResult;

    public partial class RechnungManager : ObjectManager<RechnungManager>, IDisposable
    {
        /// <summary>
        /// Delegates to RechnungInfo with the cached workflow definitions. dynamicPermission is set
        /// by that call and lets callers skip the object-permission check.
        /// </summary>
        private bool IsCurrentPersonInPrüfung(int currentPersonId, int prüfungId, int? rechnungsverantwortlicherId, bool? hasVollzugriffToAbteilungOfRechnungsverantwortlicher,
                                              int? aufteilungsverantwortlicherId, out bool dynamicPermission)
        {
            return RechnungInfo.IsCurrentPersonInPrüfung(workflowDefinitionCache, currentPersonId, prüfungId,
                                                         rechnungsverantwortlicherId, hasVollzugriffToAbteilungOfRechnungsverantwortlicher, aufteilungsverantwortlicherId, out dynamicPermission);
        }

        /// <summary>
        /// Collects the current person, the invoice's audit step, both responsible persons and
        /// department access, then adds the previous-auditor rule. aufteilung may be null, as
        /// CanAuditRechnung passes, and then no split-responsible id is used.
        /// </summary>
        private bool IsCurrentPersonInPrüfungAndNotPreviousAuditor(Rechnung rechnung, Aufteilung aufteilung, out bool dynamicPermission)
        {
            int currentPersonId = PersonProvider.CurrentPerson.Id;
            // Requires the invoice to be in an audit step; .Value throws InvalidOperationException
            // when PrüfungId is null.
            int prüfungId = rechnung.PrüfungId.Value;
            int? rechnungsverantwortlicherId = rechnung.VerantwortlicherId;
            // Stays null when the invoice has no department, because of the null-conditional
            // access.
            bool? hasVollzugriffToAbteilungOfRechnungsverantwortlicher = rechnung.Abteilung?.HasVollzugriffOrResponsible(PersonProvider.CurrentPerson);
            int? aufteilungsverantwortlicherId = aufteilung?.VerantwortlicherId;

            // Thanks to short-circuiting, IsPersonPreviousAuditor is queried only when the person
            // belongs to the step and the step has ExcludePreviousAuditors set.
            return IsCurrentPersonInPrüfung(currentPersonId, prüfungId, rechnungsverantwortlicherId, hasVollzugriffToAbteilungOfRechnungsverantwortlicher,
                                            aufteilungsverantwortlicherId, out dynamicPermission) &&
                   (!rechnung.Prüfung.ExcludePreviousAuditors || !IsPersonPreviousAuditor(rechnung.Id));
        }

        /// <summary>
        /// The checks run in order: the step must be an invoice-level audit, the person must belong
        /// to it, and a dynamic permission then grants access at once. Without one, object
        /// permissions decide only when the step requires them.
        /// </summary>
        private bool CanAuditRechnung(Rechnung rechnung)
        {
            if (!(rechnung.Prüfung is Rechnungsprüfung currentRechnungsPrüfung))
                return false;

            if (!IsCurrentPersonInPrüfungAndNotPreviousAuditor(rechnung, null, out bool dynamicPermission))
                return false;

            if (dynamicPermission)
                return true;

            if (!rechnung.Prüfung.RequireObjectPermissions)
                return true;

            // Object permission is checked over all current splits using the step's scope (any or
            // all).
            return HasObjectPermission(rechnung.CurrentAufteilungen, currentRechnungsPrüfung.AufteilungScope);
        }

        /// <summary>
        /// Same order of checks as CanAuditRechnung, but for one split in a split-level audit step;
        /// the object permission is checked for that split only.
        /// </summary>
        private bool CanAuditAufteilung(Rechnung rechnung, Aufteilung aufteilung)
        {
            if (!(rechnung.Prüfung is Aufteilungsprüfung))
                return false;

            if (!IsCurrentPersonInPrüfungAndNotPreviousAuditor(rechnung, aufteilung, out bool dynamicPermission))
                return false;

            if (dynamicPermission)
                return true;

            if (!rechnung.Prüfung.RequireObjectPermissions)
                return true;

            return RechnungPermissionHandler.IsAufteilungPermissioned(aufteilung, PersonProvider.CurrentPerson);
        }

        /// <summary>
        /// For Single, one permissioned split is enough; for All, every split must be permissioned.
        /// With three splits of which one is permissioned, Single gives true and All gives false.
        /// </summary>
        private static bool HasObjectPermission(IEnumerable<Aufteilung> aufteilungen, AufteilungScope scope)
        {
            var currentPerson = PersonProvider.CurrentPerson;
            switch (scope)
            {
                case AufteilungScope.Single:
                    return RechnungPermissionHandler.IsAnyAufteilungPermissioned(aufteilungen, currentPerson);

                case AufteilungScope.All:
                    return RechnungPermissionHandler.AreAllAufteilungenPermissioned(aufteilungen, currentPerson);
            }

            // Any scope value other than Single or All lands here.
            throw new ArgumentOutOfRangeException(nameof(scope));
        }

        /// <summary>
        /// Reverts one audit result and every later result that builds on it, then sets the invoice
        /// back to the audit step of that result so the step is audited again.
        /// </summary>
        [RequiredFunction(FunctionConstants.Rechnungseingang)]
        public void RevertPrüfungsergebnis(int prüfungsergebnisId, DateTime rechnungModifiedAt, string comment)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            new RequiredFunctionAttribute(FunctionConstants.Rechnungseingang).OnMethodEntry();

            // A whitespace-only comment is rejected like an empty one, before anything is loaded.
            if (string.IsNullOrWhiteSpace(comment))
                throw new ArgumentException("Es muss eine Bemerkung angegeben werden.", nameof(comment));

            // The result is loaded outside the transaction; an unknown id throws
            // EntityNotFoundException.
            var prüfungsergebnis = ergebnisRepository.All().WithId(prüfungsergebnisId).SingleOrDefault()
                ?? throw new EntityNotFoundException(typeof(Prüfungsergebnis), prüfungsergebnisId);

            // All revocation rows and the invoice save go through this transaction; Commit at the
            // end is reached only if every check passes.
            using var transaction = repositoryTransactionFactory.CreateRepositoryTransaction();
            // One timestamp is used for all rows written in this call, so they share the same
            // Date.
            DateTime now = DateTime.Now;

            int? aufteilungId = null;
            int prüfungId;
            Rechnung rechnung;

            if (prüfungsergebnis is Aufteilungsprüfungsergebnis aufteilungsprüfungsergebnis)
            {
                rechnung = aufteilungsprüfungsergebnis.Aufteilung.Rechnung;
                prüfungId = aufteilungsprüfungsergebnis.AufteilungsprüfungId;
                aufteilungId = aufteilungsprüfungsergebnis.AufteilungId;
                // The concurrency check against the caller's modification timestamp runs before
                // the permission check and before any row is written.
                CheckConcurrentModification(rechnung, rechnungModifiedAt);
                CheckCanAuditAufteilung(rechnung, aufteilungsprüfungsergebnis.Aufteilung);

                // The current results are materialized once because several queries below filter
                // the same set.
                var currentErgebnisse = ergebnisRepository.GetCurrentErgebnisse(rechnung.Id).ToArray();

                // aufgehebt den ausgewählten Ergebnis
                CreateNewPrüfungsergebnisForExistings(currentErgebnisse.OfType<Aufteilungsprüfungsergebnis>().Where(e => e.Id == prüfungsergebnisId), now, comment, transaction);

                // aufgehebt alle vorherigen Ergebnisse zur Prüfung
                var nextRechnungsprüfungsergebnis = currentErgebnisse.OfType<Rechnungsprüfungsergebnis>().Where(e => e.Date > aufteilungsprüfungsergebnis.Date)
                                                                     .OrderBy((e) => e.Date)
                                                                     .FirstOrDefault();

                // die Aufhebungen müssen bei rewind explizit von Abteilung/Rechnung ausgeführt werden,
                // da sonst auf Rechnungsebene Zustände angegeben werden, die auf Abteilungs- und
                // Aufteilungsebene nicht zutreffen.
                if (nextRechnungsprüfungsergebnis != null)
                {
                    // Only the selected split is considered; other splits keep their results.
                    // Example: the split result at 10:00 and invoice results at 11:00 and 12:00
                    // give next = 11:00, so this split's results after 11:00 are revoked.
                    CreateNewPrüfungsergebnisForExistings(
                        rechnung.CurrentAufteilungen
                                .Where(a => a.Id == aufteilungId)
                                .SelectMany(a => currentErgebnisse.OfType<Aufteilungsprüfungsergebnis>().Where(e => e.AufteilungId == a.Id && e.Date > nextRechnungsprüfungsergebnis.Date)),
                        now, comment, transaction);

                    // Uses >=, so the next invoice result itself is revoked; in the example, both
                    // 11:00 and 12:00.
                    CreateNewPrüfungsergebnisForExistings(
                        currentErgebnisse.OfType<Rechnungsprüfungsergebnis>().Where(e => e.Date >= nextRechnungsprüfungsergebnis.Date),
                        now, comment, transaction);
                }
            }
            else if (prüfungsergebnis is Rechnungsprüfungsergebnis rechnungsprüfungsergebnis)
            {
                rechnung = rechnungsprüfungsergebnis.Rechnung;
                prüfungId = rechnungsprüfungsergebnis.RechnungsprüfungId;
                // Same order as the split case: concurrency first, then permission for an
                // invoice-level audit.
                CheckConcurrentModification(rechnung, rechnungModifiedAt);
                CheckCanAuditRechnung(rechnung);

                // Split results of every current split dated after the selected invoice result are
                // revoked, then all invoice results dated at or after it, including the selected
                // one. Selecting 11:00 with split results at 11:30 and invoice results at 11:00
                // and 12:00 revokes all three.
                var currentErgebnisse = ergebnisRepository.GetCurrentErgebnisse(rechnung.Id).ToArray();

                // aufgehebt alle vorherigen Ergebnisse zur Prüfung
                // die Aufhebungen müssen bei rewind explizit von Abteilung/Rechnung ausgeführt werden,
                // da sonst auf Rechnungsebene Zustände angegeben werden, die auf Abteilungs- und
                // Aufteilungsebene nicht zutreffen.
                CreateNewPrüfungsergebnisForExistings(
                    rechnung.CurrentAufteilungen
                            .SelectMany(a => currentErgebnisse.OfType<Aufteilungsprüfungsergebnis>()
                                                                    .Where(e => e.AufteilungId == a.Id && e.Date > rechnungsprüfungsergebnis.Date)),
                    now, comment, transaction);

                // aufgehebt alle vorheriger Ergebnissen zur Prüfung
                CreateNewPrüfungsergebnisForExistings(
                    currentErgebnisse.OfType<Rechnungsprüfungsergebnis>()
                                     .Where(e => e.Date >= rechnungsprüfungsergebnis.Date), now, comment, transaction);
            }
            else
            {
                // Any other result subtype stops here before Commit, so nothing written earlier in
                // this call is committed.
                throw new NotSupportedException($"Für den Typ des Prüfungsergebnisses wird keine Aufhebung unterstützt.");
            }

            // Sets the invoice back to the step of the reverted result, so that step is open
            // again.
            rechnung.PrüfungId = prüfungId;

            transaction.GetDataRepository<Rechnung>().Save(rechnung);
            transaction.Commit();
        }

        /// <summary>
        /// For a split-level step, being allowed to audit at least one current split is enough;
        /// without a step, or with another step type, the result is false.
        /// </summary>
        private bool CanAuditCurrentPrüfung(Rechnung rechnung)
        {
            switch (rechnung.Prüfung)
            {
                case Rechnungsprüfung _:
                    return CanAuditRechnung(rechnung);
                case Aufteilungsprüfung _:
                    return rechnung.CurrentAufteilungen.Any(a => CanAuditAufteilung(rechnung, a));
            }

            return false;
        }

        /// <summary>
        /// Revocation is recorded by saving a newer result marked with newResult for the same
        /// split or invoice and audit step. Results of any other type are skipped without error.
        /// </summary>
        private void CreateNewPrüfungsergebnisForExistings(IEnumerable<Prüfungsergebnis> prüfungsergebnisse, DateTime now, string comment,
                                                           RepositoryTransaction transaction, PrüfungsergebnisResult newResult = PrüfungsergebnisResult.Aufhebung)
        {
            // The sequence may be a deferred LINQ query; it is enumerated once here, and each row
            // is saved as it is met.
            foreach (var prüfungsergebnis in prüfungsergebnisse)
            {
                if (prüfungsergebnis is Aufteilungsprüfungsergebnis aufteilungsprüfungsergebnis)
                {
                    // TEntity is inferred from the static type of the argument at the call below,
                    // so the new row is created as an Aufteilungsprüfungsergebnis.
                    void CreateNewAufteilungsergebnis<TEntity>(TEntity ergebnis) where TEntity : Aufteilungsprüfungsergebnis, new()
                    {
                        // The new result takes the split and audit step of the original.
                        var newErgebnis = new TEntity
                        {
                            AufteilungId = ergebnis.AufteilungId,
                            AufteilungRechnungId = ergebnis.AufteilungRechnungId,
                            AufteilungsprüfungId = ergebnis.AufteilungsprüfungId,
                            CheckedById = PersonProvider.CurrentPerson.Id,
                        };
                        // Date, comment and result come from the caller, so every row of one call
                        // carries the same values; the checker is the current person.
                        newErgebnis.Date = now;
                        newErgebnis.Comment = comment;
                        newErgebnis.Result = newResult;
                        // Saved through the caller's transaction, so the row only persists when
                        // that transaction commits.
                        transaction.GetPermissiveRepository<TEntity>().Save(newErgebnis);
                    }

                    CreateNewAufteilungsergebnis(aufteilungsprüfungsergebnis);
                }
                else if (prüfungsergebnis is Rechnungsprüfungsergebnis rechnungsprüfungsergebnis)
                {
                    void CreateNewRechnungsergebnis<TEntity>(TEntity ergebnis) where TEntity : Rechnungsprüfungsergebnis, new()
                    {
                        // Invoice-level rows copy only the invoice and audit-step ids; they carry
                        // no split.
                        var newErgebnis = new TEntity
                        {
                            RechnungId = ergebnis.RechnungId,
                            RechnungsprüfungId = ergebnis.RechnungsprüfungId,
                            CheckedById = PersonProvider.CurrentPerson.Id,
                        };
                        newErgebnis.Date = now;
                        newErgebnis.Comment = comment;
                        newErgebnis.Result = newResult;
                        transaction.GetPermissiveRepository<TEntity>().Save(newErgebnis);
                    }

                    CreateNewRechnungsergebnis(rechnungsprüfungsergebnis);
                }
            }
        }

        /// <summary>
        /// Marks an invoice as rejected, then freezes its archived document, archives the invoice
        /// run and passes the rejection to the finance system.
        /// </summary>
        [RequiredFunction(FunctionConstants.Rechnungseingang)]
        public void Reject(int rechnungId, string comment)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            new RequiredFunctionAttribute(FunctionConstants.Rechnungseingang).OnMethodEntry();

            if (string.IsNullOrWhiteSpace(comment))
                throw new ArgumentException("Für die Abweisung einer Rechnung ist ein Kommentar erforderlich.", nameof(comment));

            // Builds the invoice state; the restart/reject right comes from it, not from the
            // audit-step checks above.
            var rechnungInfo = GetInfo(rechnungId);
            if (!rechnungInfo.CurrentPersonCanRestartOrReject)
                throw new TelrovikSecurityException("Sie besitzen nicht die notwendigen Rechte, um die Rechnung abzuweisen.");

            // The expectation check is told to ignore the failed-audit state, because a failed
            // invoice is one that may be rejected.
            rechnungInfo.Expect.IgnoreFalschGeprüft().Assert();

            // Rejection is allowed when there is no audit step, or when the step failed, and in
            // either case only if the invoice is not completed. An invoice in an unfailed step
            // throws here.
            if ((rechnungInfo.Prüfung != null && !rechnungInfo.Failed) || rechnungInfo.IsCompleted)
                throw new InvalidOperationException("Die Rechnung kann nicht abgewiesen werden, da sie nicht falsch gezeichnet oder bereits abgeschlossen wurde.");

            // Single throws if the invoice does not exist.
            var rechnung = rechnungRepository.All().WithId(rechnungId).Single();

            rechnung.RejectedAt = DateTime.Now;
            rechnung.RejectedById = PersonProvider.CurrentPerson.Id;
            rechnung.RejectedComment = comment;

            // Saved directly without a transaction, so the rejection persists even if the steps
            // below fail.
            repositoryProvider.GetPermissiveRepository<Rechnung>().Save(rechnung);
            notificationManager.AddEventRejected(rechnung.Id, PersonProvider.CurrentPerson.Id);

            // SetData runs only when there is an audit step with a positive id; its task is not
            // awaited, so its outcome does not affect this method.
            if (rechnungInfo.Prüfung?.Id > 0)
                SetData(rechnung).ConfigureAwait(false);

            // The document freeze swallows its own errors, so it never stops the rejection.
            FreezeOriginalDocument(rechnung, "Abweisung");

            // Take next steps which are likely to fail
            try
            {
                // Archiving failure is wrapped so callers learn that the rejection itself was
                // saved.
                ArchiveRechnungslauf(rechnungId);
            }
            catch (Exception ex)
            {
                throw new OperationPartiallyCompletedException("Die Rechnung wurde erfolgreich abgewiesen. Bei der Archivierung des Rechnungslaufs kam es jedoch zu einem Fehler.", ex);
            }
            finally
            {
                // Runs in finally, so the finance system gets the rejection whether or not
                // archiving succeeded; if both fail, this exception replaces the archiving one.
                try
                {
                    fiBuManager.FinanceSystem.RejectRechnung(rechnung);
                }
                catch (Exception ex)
                {
                    throw new OperationPartiallyCompletedException("Die Rechnung wurde erfolgreich abgewiesen und der Rechnungslauf archiviert. Bei der Verarbeitung der Abweisung durch die Finanzbuchhaltung kam es jedoch zu einem Fehler.", ex);
                }
            }
        }

        /// <summary>
        /// Restarts a failed invoice: every current result gets a Neustart row and the invoice
        /// leaves its audit step.
        /// </summary>
        [RequiredFunction(FunctionConstants.Rechnungseingang)]
        public void RestartRechnung(int rechnungId, string comment)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            new RequiredFunctionAttribute(FunctionConstants.Rechnungseingang).OnMethodEntry();

            var rechnungInfo = GetInfo(rechnungId);
            // The invoice must be in the workflow; the failed-audit state is ignored here because
            // only failed invoices may restart.
            rechnungInfo.Expect.InWorkflow().IgnoreFalschGeprüft().Assert(); // Im Falsch geprüft können nicht neu gestartet werden.

            if (!rechnungInfo.CurrentPersonCanRestartOrReject)
                throw new TelrovikSecurityException("Sie besitzen nicht die notwendigen Rechte, um die Rechnung neu zu starten.");

            // Only an invoice whose current audit failed can be restarted.
            if (!rechnungInfo.Failed) // Hier gehen wir auf falsch geprüft.
                throw new InvalidOperationException("Die Rechnung kann nicht neu gestartet werden, da sie nicht falsch gezeichnet wurde.");

            // The splits are loaded together with the invoice; a missing invoice throws
            // EntityNotFoundException.
            var rechnung = rechnungRepository.All().WithId(rechnungId).Include(r => r.Aufteilungen).SingleOrDefault()
                ?? throw new EntityNotFoundException(typeof(Rechnung), rechnungId);

            using var transaction = repositoryTransactionFactory.CreateRepositoryTransaction();
            DateTime now = DateTime.Now;
            // Split and invoice results alike receive a Neustart row with the given comment.
            CreateNewPrüfungsergebnisForExistings(ergebnisRepository.GetCurrentErgebnisse(rechnungId).ToArray(), now, comment, transaction, PrüfungsergebnisResult.Neustart);

            // Clearing PrüfungId takes the invoice out of any audit step.
            rechnung.PrüfungId = null;

            transaction.GetDataRepository<Rechnung>().Save(rechnung);
            transaction.Commit();
        }

        [RequiredFunction(FunctionConstants.Rechnungseingang)]
        public IEnumerable<KreditorDto> FindKreditors(IEnumerable<string> searchTerms, KreditorDtoSearchField searchFields)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            new RequiredFunctionAttribute(FunctionConstants.Rechnungseingang).OnMethodEntry();

            // The search-field flags are cast by value to the finance system's enum, and the
            // results are mapped to DTOs.
            return fiBuManager.FinanceSystem.FindKreditors(searchTerms, (KreditorSearchField)searchFields).MapTo<KreditorDto>();
        }

        /// <summary>
        /// Sets the creditor and pulls payment data for it from the finance system, keeping
        /// existing data where a lookup fails.
        /// </summary>
        [RequiredFunction(FunctionConstants.Rechnungseingang)]
        public void SetKreditor(int rechnungId, DateTime rechnungModifiedAt, int identNr)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            new RequiredFunctionAttribute(FunctionConstants.Rechnungseingang).OnMethodEntry();

            var rechnung = rechnungRepository.All().WithId(rechnungId).SingleOrDefault()
                ?? throw new EntityNotFoundException(typeof(Rechnung), rechnungId);

            CheckConcurrentModification(rechnung, rechnungModifiedAt);
            CheckCanSaveRechnung(rechnung);

            // Read-only fields come from the invoice's past audit steps; either creditor field
            // being locked stops the change before anything is modified.
            var readOnlyProperties = GetReadOnlyProperties(rechnung.PastPrüfungen, rechnung.Id).ToArray();
            if (readOnlyProperties.Contains(nameof(Rechnung.IdentNr)))
                throw new FieldsReadOnlyException("Die Identnummer kann nicht geändert werden. Das Feld ist schreibgeschützt.", new[] { nameof(Rechnung.IdentNr) });

            if (readOnlyProperties.Contains(nameof(Rechnung.Name)))
                throw new FieldsReadOnlyException("Der Kreditor kann nicht geändert werden. Das Feld ist schreibgeschützt.", new[] { nameof(Rechnung.Name) });

            // An unknown creditor number throws KreditorNotFoundException.
            var kreditor = fiBuManager.FinanceSystem.GetKreditor(identNr)
                ?? throw new KreditorNotFoundException(identNr);

            // allDataOk turns false when the bank details can't be found;
            // lackingPaymentInformation marks the fallback to an external provider.
            bool allDataOk = true;
            bool internalNetCorrect = false;
            bool lackingPaymentInformation = false;

            rechnung.IdentNr = identNr;
            rechnung.Name = kreditor.Name;

            // When the finance system has a setting, the external-provider flag becomes its
            // negation. internalNetCorrect is true exactly when that flips the flag: old true and
            // internalNet true gives true, with the new flag false.
            if (fiBuManager.FinanceSystem.TryGetInternalPaymentSetting(identNr, out bool internalNet))
            {
                internalNetCorrect = rechnung.ExternerZahlungsdienstleister == internalNet;
                rechnung.ExternerZahlungsdienstleister = !internalNet;
            }

            if (!rechnung.ExternerZahlungsdienstleister)
            {
                // Found bank details are applied. Before the workflow starts, the out values are
                // written even when the lookup failed; otherwise the old details stay and
                // allDataOk turns false.
                if (TryGetBankverbindung(identNr, out var iban, out var bic) || !rechnung.WorkflowStart.HasValue)
                {
                    rechnung.IBAN = iban;
                    rechnung.BIC = bic;
                }
                else
                {
                    allDataOk = false;
                }

                // Payment terms are applied the same way; a null discount table clears the
                // existing one, otherwise each key/value pair becomes a discount percentage and
                // its days.
                if (TryGetLastZahlungsfristen(identNr, out var zahlungsfristen) || !rechnung.WorkflowStart.HasValue)
                {
                    rechnung.Zahlungsfrist = zahlungsfristen.Zahlungsfrist;
                    if (zahlungsfristen.Skontogrenzen == null)
                        rechnung.Skontogrenzen?.Clear();
                    else
                        rechnung.Skontogrenzen = zahlungsfristen.Skontogrenzen.Select(g => new Skontogrenze { SkontoProzent = g.Key, Tage = g.Value }).ToArray();
                }
                else if (internalNetCorrect && allDataOk)
                {
                    rechnung.ExternerZahlungsdienstleister = true;
                    rechnung.IBAN = string.Empty;
                    rechnung.BIC = string.Empty;
                    lackingPaymentInformation = true;
                }
            }
            else
            {
                // With an external provider, the invoice keeps no bank details.
                rechnung.IBAN = string.Empty;
                rechnung.BIC = string.Empty;
            }

            // The invoice is saved before either partial-completion exception, so the changes
            // persist in every case.
            rechnungRepository.Save(rechnung);

            // Not awaited; SetData runs without this method waiting for it.
            SetData(rechnung).ConfigureAwait(false);

            // lackingPaymentInformation requires allDataOk, so at most one of these two exceptions
            // can apply.
            if (lackingPaymentInformation)
                throw new OperationPartiallyCompletedException("Es konnte keine Zahlungsfrist für den Kreditor ermittelt werden, daher wurde die Zahlungsart auf \"Sonstige\" gestellt. Bitte passen Sie die Zahlungsdaten manuell an.");

            if (!allDataOk)
                throw new OperationPartiallyCompletedException("Es konnte keine Bankverbindung für den Kreditor ermittelt werden, daher wurde die vorherige Bankverbindung beibehalten.");
        }

        /// <summary>
        /// Returns the cost centres without a booking lock, read without permission filtering, and
        /// the active people holding the invoice-intake function.
        /// </summary>
        [RequiredFunction(FunctionConstants.Rechnungseingang)]
        public (IEnumerable<KostenstelleListDto> kostenstelle, IEnumerable<PersonWithAbteilungListDto> person) GetWeitergabeTargets()
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            new RequiredFunctionAttribute(FunctionConstants.Rechnungseingang).OnMethodEntry();

            var abteilungen = kostenstelleRepository.AllWithoutPermissions().Where(k => !k.Buchungssperre).ToList<KostenstelleListDto>().ToArray();
            var people = staffManager.GetAllActivePeopleWithFunction<PersonWithAbteilungListDto>(Shared.Functions.Rechnungseingang).ToArray();

            return (abteilungen, people);
        }

        /// <summary>
        /// Wraps the current invoice query, the workflow cache and the result repository in a
        /// RechnungInfo; aufteilungId narrows it to one split when given.
        /// </summary>
        private RechnungInfo GetInfo(int rechnungId, int? aufteilungId = null)
        {
            return new RechnungInfo(rechnungRepository.All(), workflowDefinitionCache, ergebnisRepository, rechnungId, aufteilungId);
        }

        /// <summary>
        /// Does nothing without archive data. Deserializing or freezing may fail; every exception
        /// is swallowed, so callers always carry on.
        /// </summary>
        private void FreezeOriginalDocument(Rechnung rechnung, string comment)
        {
            if (rechnung.ArchiveData == null)
                return;

            try
            {
                var archiveData = archiveManager.Archive.Deserialize(rechnung.ArchiveData);
                archiveManager.Archive.Freeze(archiveData, comment);
            }
            catch { } // let it fail, nothing to do about it.
        }
    }
}
