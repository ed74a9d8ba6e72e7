using System;
using System.Linq;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Archive;
using Telrovik.DataModels.Rechnung;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    public partial class RechnungManager
    {
        /// <summary>
        /// The error of the last import of invoices from the archive; null once an import succeeds.
        /// </summary>
        public Exception LastImportException => lastException;

        /// <summary>
        /// The archive data of the invoice the last import failed on.
        /// </summary>
        public ArchiveData LastImportArchiveData { get; private set; }

        /// <summary>
        /// Starts importing the invoices the archive received since the newest stored invoice,
        /// unless an import is still running or no archive is configured.
        /// </summary>
        private void StartImportRechnungen()
        {
            if (!Archive.ArchiveManager.IsConfigured)
                return;

            lock (importLockObject)
            {
                if (importTask != null && !importTask.IsCompleted)
                    return;

                // The import runs on another thread, which has to act as the calling user.
                var identity = UserContextProvider.Instance.Current.Identity;
                importTask = Task.Run(() =>
                {
                    System.Threading.Thread.CurrentPrincipal = new Helpers.Principal(identity);
                    ImportRechnungen();
                });
            }
        }

        private void ImportRechnungen()
        {
            try
            {
                var since = permissiveRechnungRepository.All().Select(r => (DateTime?)r.CreatedAt).Max() ?? DateTime.MinValue;

                foreach (var import in archiveManager.Archive.GetRechnungen(since))
                {
                    var rechnung = import.Rechnung;
                    LastImportArchiveData = archiveManager.Archive.Deserialize(rechnung.ArchiveData);

                    // An archive document is imported only once.
                    var serialized = rechnung.ArchiveDataSerialized;
                    if (permissiveRechnungRepository.All().Any(r => r.ArchiveDataSerialized == serialized))
                        continue;

                    // Missing payment data is taken over from the creditor's earlier invoices.
                    if (!import.HasPaymentData && rechnung.IdentNr != null && !rechnung.ExternerZahlungsdienstleister)
                    {
                        if (TryGetBankverbindung(rechnung.IdentNr.Value, out var iban, out var bic))
                        {
                            rechnung.IBAN = iban;
                            rechnung.BIC = bic;
                        }
                        if (TryGetLastZahlungsfristen(rechnung.IdentNr.Value, out var zahlungsfristen))
                        {
                            rechnung.Zahlungsfrist = zahlungsfristen.Zahlungsfrist;
                            rechnung.Skontogrenzen = zahlungsfristen.Skontogrenzen.Select(g => new Skontogrenze { SkontoProzent = g.Key, Tage = g.Value }).ToArray();
                        }
                    }

                    permissiveRechnungRepository.Save(rechnung);
                }

                LastImportArchiveData = null;
                lastException = null;
            }
            catch (Exception ex)
            {
                lastException = ex;
            }
        }

        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The cache is subscribed to static events and must let go of them.
                    workflowDefinitionCache.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
