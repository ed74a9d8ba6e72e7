/*
 * Builds the filtered booking lists for actual, plan and forecast bookings. All three public
 * methods send their repository query through FilterBuchungList. That method narrows the query by
 * base objects, Finanzposition, Leistungsgruppe, Leistungstyp and tags, and finally by period.
 * Plan and forecast share one generic path. On that path the filtered query can be cut down
 * further to a Planstand, is turned into DTOs, has cancellations removed depending on
 * showDeletedItems, and gets the Artikel catalogue attached. Actual bookings skip the Planstand
 * and cancellation steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    /// <summary>
    /// The booking lists of the Finanzcontrolling, filtered by base objects (a group takes in its
    /// children), period, Finanzposition, Leistungsgruppe, Leistungstyp and tags.
    /// </summary>
    public partial class BuchungManager
    {
        public IstbuchungListDto GetIstbuchungList(KostenartListBaseDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt,
            DateTime zeitraumVon, DateTime zeitraumBis, int? finanzpositionId, LeistungsgruppeListDto leistungsgruppe, LeistungstypDto leistungstyp, IEnumerable<int> tagIds)
        {
            var query = FilterBuchungList(istbuchungRepository.All(), kostenart, kostenstelle, kostenträger, projekt, zeitraumVon, zeitraumBis, finanzpositionId, leistungsgruppe, leistungstyp, tagIds);
            // The filtered Istbuchung query goes to the list DTO as IstbuchungDto entries, and the
            // metadata for Istbuchung is set once the list is filled.
            var listDto = new IstbuchungListDto().AddRange<IstbuchungListDto, IstbuchungDto, Istbuchung>(query);
            listDto.SetMetadata<Istbuchung>();
            return listDto;
        }

        public PlanungsbuchungListDto<PlanbuchungDto> GetPlanbuchungList(KostenartListBaseDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt,
            DateTime zeitraumVon, DateTime zeitraumBis, int? planstandId, int? finanzpositionId, LeistungsgruppeListDto leistungsgruppe, LeistungstypDto leistungstyp, bool showDeletedItems, IEnumerable<int> tagIds)
        {
            // Plan and forecast differ only in repository, entity and DTO type; all filtering
            // lives in GetPlanungsbuchungList.
            return GetPlanungsbuchungList<Planbuchung, PlanbuchungDto>(planbuchungRepository, kostenart, kostenstelle, kostenträger, projekt, zeitraumVon, zeitraumBis, planstandId, finanzpositionId, leistungsgruppe, leistungstyp, showDeletedItems, tagIds);
        }

        public PlanungsbuchungListDto<ForecastbuchungDto> GetForecastbuchungList(KostenartListBaseDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt,
            DateTime zeitraumVon, DateTime zeitraumBis, int? planstandId, int? finanzpositionId, LeistungsgruppeListDto leistungsgruppe, LeistungstypDto leistungstyp, bool showDeletedItems, IEnumerable<int> tagIds)
        {
            return GetPlanungsbuchungList<Forecastbuchung, ForecastbuchungDto>(forecastbuchungRepository, kostenart, kostenstelle, kostenträger, projekt, zeitraumVon, zeitraumBis, planstandId, finanzpositionId, leistungsgruppe, leistungstyp, showDeletedItems, tagIds);
        }

        /// <summary>
        /// With a Planstand only the bookings frozen up to its date count; without showDeletedItems
        /// cancelled bookings and their cancellations are left out.
        /// </summary>
        private PlanungsbuchungListDto<TDto> GetPlanungsbuchungList<TRepo, TDto>(BuchungRepository<TRepo> repository, KostenartListBaseDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt,
            DateTime zeitraumVon, DateTime zeitraumBis, int? planstandId, int? finanzpositionId, LeistungsgruppeListDto leistungsgruppe, LeistungstypDto leistungstyp, bool showDeletedItems, IEnumerable<int> tagIds)
            where TRepo : Planungsbuchung, new()
            where TDto : PlanungsbuchungDto
        {
            // The common filters come first so that the Planstand restriction composes on top of
            // them as one query.
            var query = FilterBuchungList(repository.All(), kostenart, kostenstelle, kostenträger, projekt, zeitraumVon, zeitraumBis, finanzpositionId, leistungsgruppe, leistungstyp, tagIds);
            if (planstandId.HasValue)
            {
                // DeletedScope.All lets a deleted Planstand still resolve. Projecting to DateTime?
                // makes SingleOrDefault give null for an unknown id, and ?? turns that into
                // EntityNotFoundException instead of a silent empty list.
                var datum = permissivePlanstandRepository.All(DeletedScope.All).WithId(planstandId.Value).Select(p => (DateTime?)p.Datum).SingleOrDefault()
                    ?? throw new EntityNotFoundException(typeof(Planstand), planstandId.Value);
                // Bookings without a Planstand drop out, and the date bound is inclusive. Example:
                // with a Planstand dated 31 March, bookings frozen on 31 January and on 31 March
                // stay, while one frozen on 30 April and all unfrozen bookings go.
                query = query.Where(b => b.Planstand != null && b.Planstand.Datum <= datum);
            }

            var listDto = BuchungListDtoFactory.CreatePlanungsbuchungListDto<TRepo, TDto>(query);
            // This runs on the DTO list after it is built, not on the database query.
            listDto.List.ExcludeStornierte<TDto>(showDeletedItems);
            // The full Artikel catalogue is attached, regardless of the filters.
            listDto.Artikel = ArtikelManager.Instance.GetArtikel().ToArray();
            return listDto;
        }

        private IQueryable<T> FilterBuchungList<T>(IQueryable<T> query, KostenartListBaseDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt,
            DateTime zeitraumVon, DateTime zeitraumBis, int? finanzpositionId, LeistungsgruppeListDto leistungsgruppe, LeistungstypDto leistungstyp, IEnumerable<int> tagIds)
            where T : Buchung
        {
            // A null id leaves that dimension unfiltered.
            var (kostenartId, kostenstelleId, kostenträgerId, projektId) = GetBaseObjectIds(kostenart, kostenstelle, kostenträger, projekt);

            // The booking passes on its own Kostenart or on any Kostenart that has the requested
            // one among AllParents, so choosing a group selects its whole subtree.
            if (kostenartId.HasValue)
                query = query.Where(b => b.KostenartId == kostenartId || b.Kostenart.AllParents.Any(p => p.Id == kostenartId));
            if (kostenstelleId.HasValue)
                query = query.Where(b => b.KostenstelleId == kostenstelleId || b.Kostenstelle.AllParents.Any(p => p.Id == kostenstelleId));
            // Kostenträger and Projekt also accept the EmptyId and NonEmptyId markers. These
            // markers carry values themselves, so they must be tested before HasValue, or they
            // would be treated as real ids.
            if (kostenträgerId == EmptyId)
                query = query.Where(b => b.KostenträgerId == null);
            else if (kostenträgerId == NonEmptyId)
                query = query.Where(b => b.KostenträgerId != null);
            else if (kostenträgerId.HasValue)
                query = query.Where(b => b.KostenträgerId == kostenträgerId || b.Kostenträger.AllParents.Any(p => p.Id == kostenträgerId));
            if (projektId == EmptyId)
                query = query.Where(b => b.ProjektId == null);
            else if (projektId == NonEmptyId)
                query = query.Where(b => b.ProjektId != null);
            else if (projektId.HasValue)
                query = query.Where(b => b.ProjektId == projektId || b.Projekt.AllParents.Any(p => p.Id == projektId));
            // A booking passes if any Finanzposition assignment of its Kostenart points to the
            // given Finanzposition.
            if (finanzpositionId.HasValue)
                query = query.Where(b => b.Kostenart.Finanzpositionszuordnungen.Any(z => z.FinanzpositionId == finanzpositionId));
            // Only the Id of the Leistungsgruppe is compared; the booking's Kostenträger must
            // belong to that group.
            if (leistungsgruppe != null)
                query = query.Where(b => b.Kostenträger.Leistungsgruppen.Any(g => g.Id == leistungsgruppe.Id));
            if (leistungstyp != null)
                query = query.Where(b => b.Kostenträger.LeistungstypId == leistungstyp.Id);
            // Materialising once gives the query a fixed array for Contains. Null or empty tagIds
            // apply no tag filter. Several tags work as OR: with tags {3, 5}, a booking that
            // carries only tag 5 passes.
            var tags = tagIds?.ToArray();
            if (tags?.Length > 0)
                query = query.Where(b => b.Tags.Any(t => tags.Contains(t.Id)));

            // The period is narrowed last, inside FilterBuchungen.
            return FilterBuchungen(query, zeitraumVon, zeitraumBis);
        }
    }
}
