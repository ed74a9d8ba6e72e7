/*
 * Creates and saves a Rechnung from a RechnungDto in two phases. The first phase resolves an
 * undetermined payment method and maps the DTO. It rejects duplicate archive data and duplicate
 * sequence numbers within the year, then saves; any failure is recorded in LatestException and
 * rethrown. The second phase runs only after that save. It fills missing payment terms and bank
 * details through ZahlungsdatenFinder, saving again for each fill, and reports failures as
 * partially completed.
 */
using Telrovik.BusinessLogicLayer.Archive;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Bridges;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.DataModels.Rechnung;
using Telrovik.Repository;
using Telrovik.Shared;
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    [RequiredModule(LicenseModule.Rechnung)]
    public class RechnungCreatorManager : ObjectManager<RechnungCreatorManager>
    {
        private readonly PermissiveRepository<DataModels.Rechnung.Rechnung> permissiveRechnungRepository;
        private readonly ArchiveManager archiveManager;
        private readonly ZahlungsdatenFinder zahlungsdatenFinder;
        /// <summary>
        /// LatestException and LastArchiveData hold the outcome of the most recent CreateRechnung
        /// call, and only a successful first-phase save clears them.
        /// </summary>
        private Exception? latestException;
        private BusinessObjects.Archive.ArchiveData? lastArchiveData;

        public RechnungCreatorManager(PermissiveRepository<DataModels.Rechnung.Rechnung> permissiveRechnungRepository, ArchiveManager archiveManager, FiBuManager fiBuManager)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            this.permissiveRechnungRepository = permissiveRechnungRepository;
            this.archiveManager = archiveManager;
            // The finder gets this same repository instance, so its lookups of earlier invoices
            // use the repository the manager saves to.
            this.zahlungsdatenFinder = new ZahlungsdatenFinder(fiBuManager, permissiveRechnungRepository);
            this.permissiveRechnungRepository.WriteChangeData = false;
        }

        /// <summary>
        /// Chains to the main constructor, then presets LatestException to the given exception.
        /// </summary>
        public RechnungCreatorManager(PermissiveRepository<DataModels.Rechnung.Rechnung> permissiveRechnungRepository, ArchiveManager archiveManager, FiBuManager fiBuManager, Exception exception) : this(permissiveRechnungRepository, archiveManager, fiBuManager)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            this.LatestException = exception;
        }

        public Exception? LatestException
        {
            get { LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung)); return latestException; }
            private set => this.latestException = value;
        }
        
        public BusinessObjects.Archive.ArchiveData? LastArchiveData
        {
            get { LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung)); return lastArchiveData; }
            private set => this.lastArchiveData = value;
        }

        public int CreateRechnung(RechnungDto rechnungDto)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            DataModels.Rechnung.Rechnung rechnung;
            try
            {
                var archiveData = rechnungDto.ArchiveData;
                // This is recorded before any check, so after a failed attempt LastArchiveData
                // still holds that attempt's archive data.
                this.LastArchiveData = archiveData;
                // An undetermined method becomes Reimbursement unless the finance system reports a
                // setting for this IdentNr that is not automatically booked.
                if (rechnungDto.Zahlungsart == PaymentMethod.Unbestimmt)
                    rechnungDto.Zahlungsart = zahlungsdatenFinder.GetPaymentMethod(rechnungDto.IdentNr);
                rechnung = Mapper.Map<DataModels.Rechnung.Rechnung>(rechnungDto);
                // A null CreatedAt makes .Value throw InvalidOperationException, which the generic
                // catch records.
                rechnung.CreatedAt = rechnungDto.CreatedAt!.Value;
                if (archiveData != null)
                {
                    rechnung.ArchiveData = archiveManager.Archive.Serialize(archiveData);
                    var serialized = rechnung.ArchiveDataSerialized;
                    // Duplicates are detected by comparing serialized archive data, and a match
                    // throws before anything is saved.
                    if (this.permissiveRechnungRepository.All().FirstOrDefault(r => r.ArchiveDataSerialized == serialized) != null)
                    {
                        throw new Base.EntityAlreadyExistsException("Es existiert bereits eine Rechnung mit den gleichen Archivinformationen.");
                    }
                }
                // Sequence numbers must be unique within the calendar year of CreatedAt. Number 17
                // in year Y conflicts with an existing 17 from year Y, but not with one from year
                // Y-1.
                if (this.permissiveRechnungRepository.All().Any(r => r.Sequenznummer == rechnung.Sequenznummer && r.CreatedAt.Year == (rechnungDto.CreatedAt.HasValue ? rechnungDto.CreatedAt.Value.Year : DateTime.Today.Year)))
                {
                    throw new InvalidOperationException($"Im aktuellen Jahr ist bereits eine Rechnung mit der Sequenznummer '{rechnung.Sequenznummer}' vorhanden.");
                }
                this.permissiveRechnungRepository.Save(rechnung);
                LastArchiveData = null;
                LatestException = null;
            }
            catch (DbEntityValidationException exValidation)
            {
                // Entity validation errors are wrapped in DtoValidationException, stored and
                // thrown. Any other exception is stored and rethrown unchanged.
                LatestException = new DtoValidationException(exValidation);
                throw this.LatestException;
            }
            catch (Exception ex)
            {
                LatestException = ex;
                throw;
            }
            // By this point the invoice is already saved, so failures do not undo it and leave
            // LatestException untouched. They surface as OperationPartiallyCompletedException,
            // with the original as the inner exception.
            try
            {
                // Payment data is filled only for invoices that have no external payment provider.
                if (!rechnung.ExternerZahlungsdienstleister)
                {
                    // Terms are copied from an earlier invoice only when this one has neither a
                    // due period nor any discount tiers.
                    if (!rechnung.Zahlungsfrist.HasValue && !rechnung.Skontogrenzen.Any())
                    {
                        if (rechnung.IdentNr != null && this.zahlungsdatenFinder.TryGetLastZahlungsfristen(rechnung.IdentNr.Value, out var zahlungsfristen))
                        {
                            rechnung.Zahlungsfrist = zahlungsfristen.Zahlungsfrist;
                            // Each pair's key is the discount percentage and its value the number
                            // of days.
                            rechnung.Skontogrenzen = zahlungsfristen.Skontogrenzen.Select(g => new Skontogrenze { SkontoProzent = g.Key, Tage = g.Value }).ToArray();
                            this.permissiveRechnungRepository.Save(rechnung);
                        }
                    }
                    // Bank details are looked up only when both IBAN and BIC are empty.
                    if (string.IsNullOrEmpty(rechnung.IBAN) && string.IsNullOrEmpty(rechnung.BIC))
                    {
                        if (rechnung.IdentNr != null && this.zahlungsdatenFinder.TryGetBankverbindung(rechnung.IdentNr.Value, out var iban, out var bic))
                        {
                            rechnung.IBAN = iban;
                            rechnung.BIC = bic;
                            this.permissiveRechnungRepository.Save(rechnung);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new OperationPartiallyCompletedException("Die Rechnung wurde entgegengenommen und gespeichert. Beim automatischen Ausfüllen der Zahlungsdaten kam es jedoch zu einem Fehler: " + ex.Message, ex);
            }
            return rechnung.Id;
        }
    }
}
