/*
 * Copies plan and forecast bookings into plan or forecast, moving each period by a year offset. It
 * also manages Planstände and Plankommentare. Sources start from GetTransferSource, which keeps
 * only current bookings, and are then filtered by period or base objects. GetTransferbuchungen
 * loads each source as a transfer DTO and attaches its validation errors. GetNonTransferable
 * reports the faulty ones, while Transfer reloads only the error-free entities and saves copies
 * through the permissive repositories. Planstand methods infer a basis from the frozen bookings.
 * Plankommentare are looked up by basis type, year and the exact pair of Kostenart and
 * Bilanzposition ids.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;
using Telrovik.Utils.Settings;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    /// <summary>
    /// Carrying plan and forecast bookings into another basis (Übernahme), Planstände and
    /// Plankommentare.
    /// </summary>
    partial class BuchungManager
    {
        #region Übernahme

        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Plan)]
        public void ApplyPlanbuchungenOfPreviousYear(int targetYear, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, KostenartListDto kostenart, ProjektListBaseDto projekt, bool withKTrProj, bool setKTrToNullWhenForbidden)
        {
            // An offset of 1 always into plan: a Planbuchung of May 2024 becomes May 2025 when
            // targetYear is 2025.
            Transfer<Planbuchung, TransferPlanbuchung>(GetPlanbuchungenOfPreviousYear(targetYear, kostenart, kostenstelle, kostenträger, projekt), false, 1, withKTrProj, setKTrToNullWhenForbidden);
        }

        public IEnumerable<PlanbuchungDto> GetNonTransferablePlanbuchungenOfPreviousYear(int targetYear, KostenartListDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt, bool withKTrProj)
        {
            // Uses the same source and offset as ApplyPlanbuchungenOfPreviousYear, but
            // GetNonTransferable always passes setKTrToNullWhenForbidden as false. A forbidden
            // Kostenträger is therefore listed even when the apply call would clear it.
            return GetNonTransferable<Planbuchung, TransferPlanbuchung, PlanbuchungDto>(GetPlanbuchungenOfPreviousYear(targetYear, kostenart, kostenstelle, kostenträger, projekt), 1, withKTrProj);
        }

        /// <summary>
        /// Carries the given bookings, or without ids all bookings of the list (the Kostenart, the
        /// other base objects with their children, the Zeitraum), into the same periods of plan or
        /// forecast.
        /// </summary>
        public void ApplyBuchungen(bool fromForecast, bool toForecast, IEnumerable<int> buchungIds, int kostenartId, int? kostenstelleId, int? kostenträgerId, int? projektId, DateTime zeitraumVon, DateTime zeitraumBis)
        {
            // Materialised once so that the local query function captures a fixed array.
            var ids = buchungIds?.ToArray();
            IQueryable<T> Select<T>() where T : Planungsbuchung, new()
            {
                var source = FilterBuchungen(GetTransferSource<T>(), zeitraumVon, zeitraumBis);
                // With ids, only those bookings count, and they must still fall in the period.
                // Without ids, the Kostenart must match exactly with no children, while
                // Kostenstelle, Kostenträger and Projekt include children and a null id means any.
                return ids?.Length > 0
                    ? source.Where(b => ids.Contains(b.Id))
                    : source.Where(b => b.KostenartId == kostenartId
                        && (kostenstelleId == null || b.KostenstelleId == kostenstelleId || b.Kostenstelle.AllParents.Any(p => p.Id == kostenstelleId))
                        && (kostenträgerId == null || b.KostenträgerId == kostenträgerId || b.Kostenträger.AllParents.Any(p => p.Id == kostenträgerId))
                        && (projektId == null || b.ProjektId == projektId || b.Projekt.AllParents.Any(p => p.Id == projektId)));
            }

            // Offset 0 keeps the periods. Kostenträger and Projekt are carried over, and a
            // forbidden Kostenträger makes the booking be skipped rather than cleared.
            if (fromForecast)
                Transfer<Forecastbuchung, TransferForecastbuchung>(Select<Forecastbuchung>(), toForecast, 0, true, false);
            else
                Transfer<Planbuchung, TransferPlanbuchung>(Select<Planbuchung>(), toForecast, 0, true, false);
        }

        /// <summary>
        /// The current plan and forecast bookings on the base objects (a group takes in its
        /// children), of all years.
        /// </summary>
        public IEnumerable<PlanungsbuchungDto> GetBuchungen(KostenartListDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt)
        {
            // The wide date bounds let only the base objects restrict the list; Finanzposition,
            // Leistungsgruppe, Leistungstyp and tags stay unfiltered.
            IEnumerable<TDto> Get<T, TDto>() where T : Planungsbuchung, new() where TDto : PlanungsbuchungDto
                => BuchungListDtoFactory.CreatePlanungsbuchungListDto<T, TDto>(FilterBuchungList(GetTransferSource<T>(), kostenart, kostenstelle, kostenträger, projekt,
                    new DateTime(1900, 1, 1), new DateTime(9998, 12, 1), null, null, null, null)).Objects;

            // Plan entries come first, then forecast, both typed as PlanungsbuchungDto.
            return Get<Planbuchung, PlanbuchungDto>().Concat<PlanungsbuchungDto>(Get<Forecastbuchung, ForecastbuchungDto>()).ToArray();
        }

        public IEnumerable<PlanungsbuchungDto> GetNonTransferableBuchungen(BasisDto from, BasisDto to)
        {
            // The offset is the year difference: from Plan 2024 to Forecast 2026 gives 2.
            // IsForecast rejects a source basis that is neither plan nor forecast.
            return IsForecast(from)
                ? GetNonTransferable<Forecastbuchung, TransferForecastbuchung, ForecastbuchungDto>(GetBasisBuchungen<Forecastbuchung>(from), to.Year - from.Year, true)
                : GetNonTransferable<Planbuchung, TransferPlanbuchung, PlanbuchungDto>(GetBasisBuchungen<Planbuchung>(from), to.Year - from.Year, true);
        }

        /// <summary>
        /// Copies a whole basis into another; the periods move by the difference of the years.
        /// </summary>
        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Übernahme)]
        public void CopyBuchungen(BasisDto from, BasisDto to, bool setKTrToNullWhenForbidden)
        {
            // IsForecast(to) also rejects a target basis that is neither plan nor forecast before
            // anything is copied.
            if (IsForecast(from))
                Transfer<Forecastbuchung, TransferForecastbuchung>(GetBasisBuchungen<Forecastbuchung>(from), IsForecast(to), to.Year - from.Year, true, setKTrToNullWhenForbidden);
            else
                Transfer<Planbuchung, TransferPlanbuchung>(GetBasisBuchungen<Planbuchung>(from), IsForecast(to), to.Year - from.Year, true, setKTrToNullWhenForbidden);
        }

        private static bool IsForecast(BasisDto basis)
        {
            if (basis.Type != BasisDto.BasisType.Plan && basis.Type != BasisDto.BasisType.Forecast)
                throw new ArgumentOutOfRangeException(nameof(basis), "Es sind nur Plan und Forecast möglich.");
            return basis.Type == BasisDto.BasisType.Forecast;
        }

        /// <summary>
        /// The current bookings: neither cancellations nor cancelled.
        /// </summary>
        private IQueryable<T> GetTransferSource<T>() where T : Planungsbuchung, new()
        {
            var all = GetRepository<T>().All();
            // A booking is dropped if it is itself a cancellation (its StorniertId is set) or if
            // another booking cancels it. Example: if B has StorniertId = A.Id, neither A nor B is
            // returned.
            return all.Where(b => b.StorniertId == null && !all.Any(s => s.StorniertId == b.Id));
        }

        private IQueryable<T> GetBasisBuchungen<T>(BasisDto basis) where T : Planungsbuchung, new()
        {
            // The bounds are 1 January and 1 December of the basis year, the same span the
            // previous-year selection uses.
            return FilterBuchungen(GetTransferSource<T>(), new DateTime(basis.Year, 1, 1), new DateTime(basis.Year, 12, 1));
        }

        private IQueryable<Planbuchung> GetPlanbuchungenOfPreviousYear(int targetYear, KostenartListBaseDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt)
        {
            // Example: targetYear 2025 selects bookings of 2024.
            return FilterBuchungList(GetTransferSource<Planbuchung>(), kostenart, kostenstelle, kostenträger, projekt, new DateTime(targetYear - 1, 1, 1), new DateTime(targetYear - 1, 12, 1), null, null, null, null);
        }

        /// <summary>
        /// The source bookings that cannot be carried yearOffset years on, each with its reasons.
        /// </summary>
        private IEnumerable<TDto> GetNonTransferable<TSource, TTransfer, TDto>(IQueryable<TSource> source, int yearOffset, bool withKTrProj)
            where TSource : Planungsbuchung
            where TTransfer : PlanungsbuchungDto, ITransferbuchung
            where TDto : PlanungsbuchungDto
        {
            // Forbidden Kostenträger are always reported here.
            return GetTransferbuchungen<TSource, TTransfer>(source, yearOffset, withKTrProj, false)
                .Where(b => b.ValidationErrors.Count > 0)
                .Select(b =>
                {
                    var dto = Mapper.Map<TDto>(b);
                    // Set after mapping so the reasons always reach the returned DTO.
                    dto.ValidationErrors = b.ValidationErrors;
                    return dto;
                }).ToArray();
        }

        private List<TTransfer> GetTransferbuchungen<TSource, TTransfer>(IQueryable<TSource> source, int yearOffset, bool withKTrProj, bool setKTrToNullWhenForbidden)
            where TSource : Planungsbuchung
            where TTransfer : PlanungsbuchungDto, ITransferbuchung
        {
            // Each booking's target year is its own period year plus the offset. Example: period
            // March 2024 with offset 2 checks the project against 2026.
            var buchungen = source.ToList<TTransfer>().ToList();
            foreach (var buchung in buchungen)
                buchung.ValidationErrors = GetTransferErrors(buchung, buchung.Periode.Year + yearOffset, withKTrProj, setKTrToNullWhenForbidden).ToList();
            return buchungen;
        }

        private static IEnumerable<ValidationError> GetTransferErrors<T>(T buchung, int targetYear, bool withKTrProj, bool setKTrToNullWhenForbidden)
            where T : PlanungsbuchungDto, ITransferbuchung
        {
            // The Artikel flags are nullable, and == true treats null as no error; the Kostenart
            // and Kostenstelle flags are plain booleans.
            if (buchung.ArtikelDeletedAtHasValue == true)
                yield return new ValidationError("Artikel", "Der Artikel ist gelöscht.");
            if (buchung.ArtikelDoesNotMatchKArtKSt == true)
                yield return new ValidationError("Artikel", "Kostenart und Kostenstelle des Artikels stimmen nicht mehr mit der Buchung überein.");
            if (buchung.KostenartDeletedAtHasValue)
                yield return new ValidationError(nameof(BuchungDto.Kostenart), "Die Kostenart ist gelöscht.");
            if (buchung.KostenstelleDeletedAtHasValue)
                yield return new ValidationError(nameof(BuchungDto.Kostenstelle), "Die Kostenstelle ist gelöscht.");
            if (buchung.KostenstellePlanungssperre)
                yield return new ValidationError(nameof(BuchungDto.Kostenstelle), "Die Kostenstelle ist für die Planung gesperrt.");
            // Without Kostenträger and Projekt the copies do not carry them, so their state does not matter.
            if (!withKTrProj)
                yield break;
            if (buchung.KostenträgerDeletedAtHasValue == true)
                yield return new ValidationError(nameof(BuchungDto.Kostenträger), "Der Kostenträger ist gelöscht.");
            if (buchung.KostenträgerPlanungssperre == true)
                yield return new ValidationError(nameof(BuchungDto.Kostenträger), "Der Kostenträger ist für die Planung gesperrt.");
            // When setKTrToNullWhenForbidden is true, this is no error, because Copy clears the
            // Kostenträger.
            if (!setKTrToNullWhenForbidden && IsKostenträgerForbidden(buchung))
                yield return new ValidationError(nameof(BuchungDto.Kostenträger), "Die Kostenart lässt bei der Übernahme keinen Kostenträger zu.");
            if (buchung.ProjektDeletedAtHasValue == true)
                yield return new ValidationError(nameof(BuchungDto.Projekt), "Das Projekt ist gelöscht.");
            if (buchung.ProjektAbgeschlossen == true)
                yield return new ValidationError(nameof(BuchungDto.Projekt), "Das Projekt ist abgeschlossen.");
            // Only projects explicitly not long-term (false, not null) are checked, and a missing
            // start or end leaves that side open. Example: end 2025 with target 2026 gives an
            // error; no start and no end gives none.
            if (buchung.ProjektLangzeitprojekt == false && (buchung.ProjektProjektbeginn?.Year > targetYear || buchung.ProjektProjektende?.Year < targetYear))
                yield return new ValidationError(nameof(BuchungDto.Projekt), $"Das Projekt läuft nicht im Jahr {targetYear}.");
        }

        /// <summary>
        /// A Kostenträger is not carried on a Kostenart that allows none or whose Kostenträger is a
        /// planned concretisation, chosen anew in the target.
        /// </summary>
        private static bool IsKostenträgerForbidden(PlanungsbuchungDto buchung)
        {
            // A booking without a Kostenträger is never forbidden.
            return buchung.Kostenträger != null
                && (buchung.Kostenart.Kostenträgerrelevanz == Kostenträgerrelevanz.Auswahl_nicht_erlaubt || buchung.Kostenart.Kostenträgerrelevanz == Kostenträgerrelevanz.GeplanteKonkretisierung);
        }

        /// <summary>
        /// Copies the transferable source bookings yearOffset years on into plan or forecast; the
        /// others (see GetNonTransferable) are left out.
        /// </summary>
        private void Transfer<TSource, TTransfer>(IQueryable<TSource> source, bool toForecast, int yearOffset, bool withKTrProj, bool setKTrToNullWhenForbidden)
            where TSource : Planungsbuchung
            where TTransfer : PlanungsbuchungDto, ITransferbuchung
        {
            // Only error-free bookings are kept, indexed by Id so each entity can find its
            // validated DTO when copied.
            var transferable = GetTransferbuchungen<TSource, TTransfer>(source, yearOffset, withKTrProj, setKTrToNullWhenForbidden)
                .Where(b => b.ValidationErrors.Count == 0).ToDictionary(b => b.Id);
            var ids = transferable.Keys.ToArray();
            // The entities are loaded again from the same source, restricted to the transferable
            // ids and with their Tags, because the copies are made from stored bookings rather
            // than DTOs.
            var buchungen = source.Where(b => ids.Contains(b.Id)).Include(b => b.Tags).ToArray();

            if (toForecast)
                GetPermissiveRepository<Forecastbuchung>().Save(buchungen.Select(b => Copy<Forecastbuchung, Artikelforecastbuchung>(b, transferable[b.Id], yearOffset, withKTrProj)).ToArray());
            else
                GetPermissiveRepository<Planbuchung>().Save(buchungen.Select(b => Copy<Planbuchung, Artikelplanbuchung>(b, transferable[b.Id], yearOffset, withKTrProj)).ToArray());
        }

        private static T Copy<T, TArtikel>(Planungsbuchung buchung, PlanungsbuchungDto transferbuchung, int yearOffset, bool withKTrProj)
            where T : Planungsbuchung, new()
            where TArtikel : T, IArtikelbuchung, new()
        {
            // A source with an Artikel becomes the matching Artikel type of the target
            // (Artikelplanbuchung or Artikelforecastbuchung), so the article kind survives a
            // switch between plan and forecast.
            var copy = buchung is IArtikelbuchung ? Planungsbuchung.CreateFrom<TArtikel>(buchung) : Planungsbuchung.CreateFrom<T>(buchung);
            // DateTime.AddYears clamps leap days: 29 February 2024 plus 1 gives 28 February 2025.
            copy.Periode = buchung.Periode.AddYears(yearOffset);
            // The DTO is checked because it carries the Kostenart's Kostenträgerrelevanz. A
            // forbidden Kostenträger only gets here when setKTrToNullWhenForbidden let it through.
            if (!withKTrProj || IsKostenträgerForbidden(transferbuchung))
                copy.KostenträgerId = null;
            if (!withKTrProj)
                copy.ProjektId = null;
            return copy;
        }

        #endregion

        #region Planstand

        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.PlanstandSetzen)]
        public ListDto<PlanstandDto> GetPlanstandList()
        {
            // The list is filled first; the Basis is added to each entry afterwards.
            var listDto = new ListDto<PlanstandDto>().With(permissivePlanstandRepository.All());
            // The basis of a Planstand is not stored: it is the kind and the year of the bookings
            // frozen with it.
            var basen = permissivePlanstandRepository.All()
                .Select(p => new { p.Id, p.IsForecast, Jahr = p.Buchungen.Min(b => (int?)b.Periode.Year) })
                .ToDictionary(p => p.Id);
            foreach (var planstand in listDto.Objects)
            {
                if (basen.TryGetValue(planstand.Id, out var basis) && basis.Jahr.HasValue)
                    planstand.Basis = new BasisDto(basis.IsForecast ? BasisDto.BasisType.Forecast : BasisDto.BasisType.Plan, basis.Jahr.Value);
            }

            return listDto;
        }

        /// <summary>
        /// Freezes the bookings of the basis year that are not yet in a Planstand into a new one.
        /// </summary>
        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.PlanstandSetzen)]
        public void SetPlanstand(PlanstandDto planstandDto)
        {
            // IsForecast throws for a basis that is neither plan nor forecast, so nothing is
            // created then.
            if (IsForecast(planstandDto.Basis))
                CreateAndSetPlanstand<Forecastbuchung>(planstandDto);
            else
                CreateAndSetPlanstand<Planbuchung>(planstandDto);
        }

        /// <summary>
        /// Plan and forecast years from the system year on that have bookings not yet in a
        /// Planstand.
        /// </summary>
        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.PlanstandSetzen)]
        public IEnumerable<BasisDto> GetPlanstandTargets()
        {
            // Years before the system year are never offered.
            var von = new DateTime(SettingsProvider<DataModels.Controlling.Settings>.Default.SystemYear, 1, 1);
            IEnumerable<BasisDto> Targets<T>(BasisDto.BasisType type) where T : Planungsbuchung, new()
                => GetPermissiveRepository<T>().All(DeletedScope.All).Where(b => b.PlanstandId == null && b.Periode >= von)
                    .Select(b => b.Periode.Year).Distinct().OrderBy(y => y).AsEnumerable()
                    .Select(y => new BasisDto(type, y));

            // Plan targets are listed before forecast targets.
            return Targets<Planbuchung>(BasisDto.BasisType.Plan).Concat(Targets<Forecastbuchung>(BasisDto.BasisType.Forecast)).ToArray();
        }

        #endregion

        #region Plankommentare

        /// <summary>
        /// A Kostenart or Bilanzposition has one comment per basis; an existing one is overwritten.
        /// </summary>
        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.PlankommentareFunctions.PlankommentareBearbeiten)]
        public void SavePlankommentar(PlankommentarDto plankommentarDto)
        {
            // An existing comment for the same basis and id pair is reused, and otherwise a new
            // one is made. Mapping into it then overwrites its values with the DTO's.
            var plankommentar = GetPlankommentare(plankommentarDto.Basis, plankommentarDto.Kostenart?.Id, plankommentarDto.Bilanzposition?.Id).FirstOrDefault()
                ?? new Plankommentar();
            Mapper.Map(plankommentarDto, plankommentar);
            plankommentarRepository.Save(plankommentar);
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.PlankommentareFunctions.PlankommentareBearbeiten)]
        public void DeletePlankommentar(BusinessBaseObjectListDto businessBaseObjectListDto, BasisDto basisDto)
        {
            // A Bilanzposition DTO supplies the Bilanzposition id, and any other object's Id is
            // taken as a Kostenart id.
            var plankommentare = businessBaseObjectListDto is BilanzpositionListBaseDto
                ? GetPlankommentare(basisDto, null, businessBaseObjectListDto.Id)
                : GetPlankommentare(basisDto, businessBaseObjectListDto.Id, null);
            // Every match is deleted; with no match, an empty array is passed.
            plankommentarRepository.Delete(plankommentare.ToArray());
        }

        private IQueryable<Plankommentar> GetPlankommentare(BasisDto basis, int? kostenartId, int? bilanzpositionId)
        {
            // The basis type is cast by its numeric value into the data model's enum, and the year
            // is narrowed to short to match the stored field.
            var basisType = (DataModels.Controlling.BasisType)basis.Type;
            var basisYear = (short)basis.Year;
            return plankommentarRepository.All()
                .Where(k => k.BasisType == basisType && k.BasisYear == basisYear && k.KostenartId == kostenartId && k.BilanzpositionId == bilanzpositionId);
        }

        #endregion
    }
}
