/*
 * Builds the suggestion data that the invoice editor and preview offer: selectable cost types,
 * cost centres, cost objects and projects, bank accounts for a supplier, and a restart marker for
 * the check. Cost-type access decides how far the other lists ignore permissions. Finance-system
 * accounts take precedence over accounts drawn from earlier invoices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using LinqKit;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Bridges;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Rechnung;
using Telrovik.Finance.Common;
using Telrovik.Repository;
using Telrovik.Shared;
using static Telrovik.Shared.Functions.RechnungseingangFunctions;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    public partial class RechnungManager : ObjectManager<RechnungManager>, IDisposable
    {
        #region SuggestionLists

        /// <summary>
        /// Only cost types flagged for incoming invoices and not for article planning are offered.
        /// The other three lists start permission-filtered and may be widened below.
        /// </summary>
        private void SetBaseObjects(RechnungEditorDto editorDto)
        {
            IQueryable<Kostenart> kostenarts = kostenartRepository.All().Where(k => k.Rechnungseingang && !k.Artikelplanung);
            IQueryable<Kostenstelle> kostenstellen = kostenstelleRepository.All();
            IQueryable<Kostenträger> kostenträger = kostenträgerRepository.All();
            IQueryable<Projekt> projekts = projektRepository.All();

            DataModels.Staff.Person currentPerson = PersonProvider.CurrentPerson;
            // Full access (Vollzugriff) on at least one offered cost type, held directly or
            // through a group, lifts permission filtering for cost centres, cost objects and
            // projects. The cost-type list itself stays filtered.
            if (kostenarts.Any(k => (k.AccessControlList.Persons.Any(p => p.PrincipalId == currentPerson.Id && p.ExtendedPermissions.HasFlag(ExtendedPermission.Vollzugriff))) || (k.AccessControlList.Groups.Any(g => g.Intermediates.Select(i => i.Id).Contains(this.kostenartRepository.CurrentPerson.Id) && g.ExtendedPermissions.HasFlag(ExtendedPermission.Vollzugriff))))) {
                kostenstellen = kostenstelleRepository.AllWithoutPermissions();
                kostenträger = kostenträgerRepository.AllWithoutPermissions();
                projekts = projektRepository.AllWithoutPermissions();
            } else {
                // Without that access, only cost centres are widened: the current person must be
                // the responsible person, have full department access, or satisfy the
                // start-invoices function.
                if (editorDto.Dto.Verantwortlicher?.Id == currentPerson.Id || editorDto.Dto.HasFullAccessToAbteilung || currentPerson.SatisfiesFunction(AlleRechnungenAnzeigenFunctions.RechnungenStarten)) {
                    kostenstellen = kostenstelleRepository.AllWithoutPermissions();
                }
            }

            editorDto.Kostenarten = kostenarts.ToList<RechnungKostenartListDto>().ToArray();
            // Booking-locked cost centres and cost objects and closed projects are dropped after
            // widening, so widening never brings them back.
            editorDto.Kostenstellen = kostenstellen.Where(k => !k.Buchungssperre).ToList<KostenstelleListDto>().ToArray();
            editorDto.Kostenträger = kostenträger.Where(k => !k.Buchungssperre).ToList<KostenträgerWithSteuerbarkeitListDto>().ToArray();
            editorDto.Projekte = projekts.Where(k => !k.Abgeschlossen).ToList<ProjektWithPeriodListDto>().ToArray();
        }

        [Permissions.RequiredFunction(new uint[] { FunctionConstants.Rechnungseingang })]
        public IEnumerable<KontoDto> GetKontoSuggestionList(int? identNr)
        {
            // Finance-system accounts are added first, keeping their preferred flag. With no
            // identNr none are fetched and the comparison list stays empty.
            var result = new List<KontoDto>();
            Konto[] knownKontos = new Konto[0];
            if (identNr != null)
            {
                knownKontos = fiBuManager.FinanceSystem.FindKontos(identNr.Value).ToArray();
                result.AddRange(knownKontos.Select(konto => new KontoDto() { IBAN = konto.IBAN, BIC = konto.BIC, IsFromTelrovik = false, IsPreferred = konto.IsPreferred }));
            }

            // Takes the ten most recently modified invoices already sent to finance with an IBAN,
            // then removes duplicate IBAN/BIC pairs. Because Take runs before Distinct, fewer than
            // ten distinct accounts can result.
            var telrovikKontoRechnungs = rechnungRepository.All()
                .Where(r => r.IdentNr == identNr && r.AnFiBuÜbermittelt && r.IBAN != null)
                .OrderByDescending(r => r.ModifiedAt)
                .Select(r => new { IBAN = r.IBAN, BIC = r.BIC })
                .Take(10)
                .Distinct();

            foreach (KontoDto konto in telrovikKontoRechnungs.Select(k => new KontoDto()
                {
                    IBAN = k.IBAN,
                    BIC = k.BIC,
                    IsFromTelrovik = true,
                }))
            {
                // An account from earlier invoices is skipped when the finance system already
                // returned the same IBAN and BIC, so each pair appears once and the finance-system
                // entry wins.
                if (!knownKontos.Any(k => k.IBAN == konto.IBAN && k.BIC == konto.BIC))
                {
                    result.Add(new KontoDto() { IBAN = konto.IBAN, BIC = konto.BIC, IsFromTelrovik = true });
                }
            }

            return result;
        }

        private void SetRestartPrüfungInfo(RechnungPreviewDto dto)
        {
            // Only invoices with no current check, not yet sent to finance and not rejected are
            // candidates for a restart.
            if ((dto.Prüfung == null) && !dto.AnFiBuÜbermittelt && dto.RejectedInfo == null)
            {
                // A result counts when it is an invoice-check result for this Id. Any other result
                // is matched by its split invoice Id.
                bool dtoHasErgebnis = this.ergebnisRepository.All().Any(erg =>
                    (erg is Rechnungsprüfungsergebnis
                        ? (erg as Rechnungsprüfungsergebnis).RechnungId
                        : (erg as Aufteilungsprüfungsergebnis).AufteilungRechnungId) == dto.Id);

                if (dtoHasErgebnis) {
                    dto.Prüfung = PrüfungInfo.Restart;
                }
            }
        }

        #endregion
    }
}
