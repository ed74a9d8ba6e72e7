/*
 * Looks up payment data for an IdentNr from two sources: the accounts the finance system holds for
 * it, and earlier invoices in the repository that were transmitted to FiBu. It keeps no state
 * beyond the two references passed in. Each Try method sets its out values to null when it finds
 * nothing.
 */
using Telrovik.BusinessLogicLayer.Bridges;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.DataModels.Rechnung;
using Telrovik.Finance.Common;
using Telrovik.Repository;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    internal class ZahlungsdatenFinder
    {
        private readonly FiBuManager fiBuManager;
        private readonly PermissiveRepository<DataModels.Rechnung.Rechnung> permissiveRechnungRepository;

        public ZahlungsdatenFinder(FiBuManager fiBuManager, PermissiveRepository<DataModels.Rechnung.Rechnung> permissiveRechnungRepository)
        {
            this.fiBuManager = fiBuManager;
            this.permissiveRechnungRepository = permissiveRechnungRepository;
        }

        /// <summary>
        /// Tries the preferred account first. With several accounts it tries the pair most used by
        /// recent invoices, with one account it uses that account, and with none it uses the latest
        /// transmitted invoice.
        /// </summary>
        public bool TryGetBankverbindung(int identNr, out string iban, out string bic)
        {
            var kontos = fiBuManager.FinanceSystem.FindKontos(identNr);
            // More than one preferred account makes SingleOrDefault throw.
            var preferred = kontos.SingleOrDefault(e => e.IsPreferred);
            if (preferred != null)
            {
                iban = preferred.IBAN;
                bic = preferred.BIC;
                return true;
            }
            else if (kontos.Count() > 1)
            {
                // Only invoices modified within the last month count, and they must be transmitted
                // to FiBu and have no external provider. Grouping runs in the database, while
                // matching against the known accounts runs in memory after AsEnumerable.
                var minDate = DateTime.Now.AddMonths(-1);
                var ibanBicDupes = (from r in permissiveRechnungRepository.All()
                                    where r.IdentNr == identNr && r.AnFiBuÜbermittelt && !r.ExternerZahlungsdienstleister && r.ModifiedAt >= minDate
                                    group r by new { r.IBAN, r.BIC } into g
                                    select new { BIC = g.Key.BIC, IBAN = g.Key.IBAN, Count = g.Count() }).AsEnumerable().Where(u => kontos.Any(k => k.IBAN == u.IBAN && k.BIC == u.BIC)).OrderByDescending(e => e.Count).Take(2).ToArray();
                // A clear winner is required. Counts 5 and 3 pick the first pair, while 4 and 4
                // pick none and the method returns false.
                if (ibanBicDupes.Any() && (ibanBicDupes.Length == 1 || (ibanBicDupes[0].Count != ibanBicDupes[1].Count)))
                {
                    iban = ibanBicDupes[0].IBAN;
                    bic = ibanBicDupes[0].BIC;
                    return true;
                }
            }
            else if (kontos.Count() == 1)
            {
                var konto = kontos.Single();
                iban = konto.IBAN;
                bic = konto.BIC;
                return true;
            }
            else if (!kontos.Any())
            {
                // The invoice modified most recently supplies its IBAN and BIC as stored, even if
                // they are empty.
                var mostRecentRechnung = (from r in permissiveRechnungRepository.All() where r.IdentNr == identNr && r.AnFiBuÜbermittelt && !r.ExternerZahlungsdienstleister orderby r.ModifiedAt descending select r).FirstOrDefault();
                if (mostRecentRechnung != null)
                {
                    iban = mostRecentRechnung.IBAN;
                    bic = mostRecentRechnung.BIC;
                    return true;
                }
            }
            iban = null;bic = null;
            return false;
        }

        public PaymentMethod GetPaymentMethod(int? identNr)
        {
            // A null IdentNr or a missing setting yields Reimbursement, and only a setting that is
            // not automatically booked yields ExternalProvider.
            if (identNr != null && fiBuManager.FinanceSystem.TryGetInternalPaymentSetting(identNr.Value, out var isAutomaticBooked))
            {
                return isAutomaticBooked ? PaymentMethod.Reimbursement : PaymentMethod.ExternalProvider;
            }
            return PaymentMethod.Reimbursement;
        }
        public bool TryGetLastZahlungsfristen(int identNr, out (byte? Zahlungsfrist, KeyValuePair<decimal, byte>[] Skontogrenzen) zahlungsfristen)
        {
            // Picks the newest transmitted invoice by CreatedAt, whatever its payment provider.
            // The method returns true whenever such an invoice exists, even if its Zahlungsfrist
            // is null; without one, both tuple parts are null.
            var mostRecentRechnung = (from r in permissiveRechnungRepository.All() where r.AnFiBuÜbermittelt && r.IdentNr == identNr orderby r.CreatedAt descending select new { Zahlungsfrist = r.Zahlungsfrist, Skontogrenzen = r.Skontogrenzen.Select(g => new { SkontoProzent = g.SkontoProzent, Tage = g.Tage }) }).FirstOrDefault();
            zahlungsfristen = (mostRecentRechnung?.Zahlungsfrist, mostRecentRechnung?.Skontogrenzen.Select(g => new KeyValuePair<decimal, byte>(g.SkontoProzent, g.Tage)).ToArray()!);
            return mostRecentRechnung != null;
        }
    }
}
