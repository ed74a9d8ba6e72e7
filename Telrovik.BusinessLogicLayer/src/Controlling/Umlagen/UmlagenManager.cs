/*
 * Gathers allocation (Umlage) data for one basis, a booking type with a year. It lists allocations
 * of seven kinds as preview DTOs, together with the bases a user can pick, capacity status and the
 * time of the last calculation. It reports on a background calculation held in shared fields, and
 * it sums cost-centre bookings that are not on an external cost object. GetLastCalculation caches
 * one result per basis in lastCalcDates and skips the cache while a calculation for that basis is
 * still running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Telrovik.BusinessLogicLayer;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.DataModels;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.Utils;
using LinqKit;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    [RequiredModule(LicenseModule.Controlling)]
    public partial class UmlagenManager : ObjectManager<UmlagenManager>
    {
        private readonly DataRepository dataRepository;

        private readonly DataRepository<Kostenträgerschlüssel> kostenträgerschlüsselRepository;

        private readonly DataRepository<Kostenstellenschlüssel> kostenstellenschlüsselRepository;

        private readonly RepositoryProvider umlagenRepositoryProvider;

        private readonly RepositoryProvider buchungRepositoryProvider;

        private readonly BusinessBaseObjectManager businessBaseObjectManager;

        private readonly PersonalkapazitätManager personalkapazitätManager;

        private readonly BuchungManager buchungManager;

        /// <summary>
        /// Calculation state read by GetLastCalculation and GetCalculationStatus; a null task means
        /// no calculation has been started.
        /// </summary>
        private Task calculationTask;

        private BasisDto calculationBasis;

        /// <summary>
        /// Reported as Progress only while calculationTask has not yet completed.
        /// </summary>
        private double calculationStatus;

        /// <summary>
        /// Caches the last calculation date per basis, including null results; this code never
        /// removes entries, so a basis is queried at most once here.
        /// </summary>
        private readonly Dictionary<BasisDto, DateTime?> lastCalcDates = new Dictionary<BasisDto, DateTime?>();

        public UmlagenManager(DataRepository dataRepository, DataRepository<Kostenträgerschlüssel> kostenträgerschlüsselRepository, DataRepository<Kostenstellenschlüssel> kostenstellenschlüsselRepository, RepositoryProvider umlagenRepositoryProvider, RepositoryProvider buchungRepositoryProvider, BusinessBaseObjectManager businessBaseObjectManager, PersonalkapazitätManager personalkapazitätManager, BuchungManager buchungManager)
        {
            this.dataRepository = dataRepository;
            this.kostenträgerschlüsselRepository = kostenträgerschlüsselRepository;
            this.kostenstellenschlüsselRepository = kostenstellenschlüsselRepository;
            this.umlagenRepositoryProvider = umlagenRepositoryProvider;
            this.buchungRepositoryProvider = buchungRepositoryProvider;
            this.businessBaseObjectManager = businessBaseObjectManager;
            this.personalkapazitätManager = personalkapazitätManager;
            this.buchungManager = buchungManager;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null basis; otherwise combines all allocation kinds,
        /// the selectable bases, capacity data and the cached last calculation date into one list
        /// DTO.
        /// </summary>
        [Permissions.RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen)]
        public UmlagePreviewListDto GetUmlagen(BasisDto basis, bool showDeletedItems)
        {
            if (basis == null)
            {
                throw new ArgumentNullException(nameof(basis));
            }

            // Each kind's query is materialised with ToArray before concatenation, so the merge
            // happens in memory; OfType<Umlage> gives the first sequence the common base type that
            // the other Concat calls need.
            var umlagen = defaultQuery<KStKStUmlage, KStKStUmlageDto>(basis, showDeletedItems).ToArray()
                    .OfType<Umlage>()
                    .Concat(defaultQuery<VariableKStKStUmlage, VariableKStKStUmlageDto>(basis, showDeletedItems).ToArray())
                    .Concat(defaultQuery<KStKTrUmlage, KStKTrUmlageDto>(basis, showDeletedItems).ToArray())
                    .Concat(defaultQuery<KTrKTrUmlage, KTrKTrUmlageDto>(basis, showDeletedItems).ToArray())
                    .Concat(defaultQuery<ProjektKStUmlage, ProjektKStUmlageDto>(basis, showDeletedItems).ToArray())
                    .Concat(defaultQuery<ProjektProjektUmlage, ProjektProjektUmlageDto>(basis, showDeletedItems).ToArray())
                    .Concat(defaultQuery<Gehaltsumlage, GehaltsumlageDto>(basis, showDeletedItems).ToArray())
                    .ToArray();

            // Adds earlier bases to the known ones, e.g. Plan 2024 adds Ist 2022 and Plan 2023,
            // while Ist or Forecast 2024 adds Ist 2023 and Plan 2024; Union drops entries already
            // present.
            var availableBasis = GetUmlagenBasisList().ToArray();

            if (basis.Type == BasisDto.BasisType.Plan)
            {
                availableBasis = availableBasis.Union(new[]
                {
                    new BasisDto(BasisDto.BasisType.Ist, basis.Year - 2),
                    new BasisDto(BasisDto.BasisType.Plan, basis.Year - 1),
                }).ToArray();
            }
            else
            {
                availableBasis = availableBasis.Union(new[]
                {
                    new BasisDto(BasisDto.BasisType.Ist, basis.Year - 1),
                    new BasisDto(BasisDto.BasisType.Plan, basis.Year)
                }).ToArray();
            }

            var result = new UmlagePreviewListDto
            {
                Basis = basis,
                AvailableBasis = availableBasis,
                Objects = GetUmlagePreviewDtos(umlagen),
                KapazitätenStatus = this.personalkapazitätManager.GetKapazitätenStatus(basis),
                KapazitätenCompleteBases = this.personalkapazitätManager.GetKapazitätenCompleteBases().ToArray(),
                LastCalculation = GetLastCalculation(basis),
            };

            result.SetMetadata<Umlage>();

            return result;
        }

        /// <summary>
        /// Returns null while a calculation for this same basis is unfinished, so a stale cached
        /// date is not shown during a run.
        /// </summary>
        private DateTime? GetLastCalculation(BasisDto basis)
        {
            if ((basis == this.calculationBasis) && (this.calculationTask?.IsCompleted == false))
            {
                return null;
            }

            // Only a cache miss queries the bookings; the result is stored afterwards.
            if (!this.lastCalcDates.TryGetValue(basis, out var lastCalcDate))
            {
                IQueryable<Buchung> query;

                // Plan and Forecast read their own booking tables; every other type falls back to
                // actual (Ist) bookings.
                switch (basis.Type)
                {
                    case BasisDto.BasisType.Plan:
                        query = buchungRepositoryProvider.GetPermissiveRepository<Planbuchung>().All();
                        break;
                    case BasisDto.BasisType.Forecast:
                        query = buchungRepositoryProvider.GetPermissiveRepository<Forecastbuchung>().All();
                        break;
                    default:
                        query = buchungRepositoryProvider.GetPermissiveRepository<Istbuchung>().All();
                        break;
                }

                // Half-open window for the basis year, e.g. 2024 gives 2024-01-01 up to but
                // excluding 2025-01-01.
                var from = new DateTime(basis.Year, 1, 1);
                var until = from.AddYears(1);

                // Takes the newest CreatedAt of allocation bookings in the year that no other
                // booking reverses through StorniertId; the cast to DateTime? makes an empty
                // result null.
                lastCalcDate = query.Where(e =>
                        (e.Quelle == "Umlage") &&
                        (e.Periode >= from) && (e.Periode < until) &&
                        (!query.Any(b => b.StorniertId == e.Id)))
                        .OrderByDescending((e) => e.CreatedAt)
                        .Select(e => ((DateTime?)e.CreatedAt))
                        .FirstOrDefault();

                // A minimum date is treated the same as no calculation.
                if (lastCalcDate == DateTime.MinValue)
                {
                    lastCalcDate = null;
                }

                // Null is cached too, so a basis with no allocation bookings is not queried again.
                this.lastCalcDates[basis] = lastCalcDate;
            }

            return lastCalcDate;
        }
        
        /// <summary>
        /// Returns null when no calculation exists or it ran to completion; a running, faulted or
        /// cancelled task yields its basis, an error built from the task's inner exception, and a
        /// progress value only while it is still running.
        /// </summary>
        [Permissions.RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen)]
        public UmlageCalculationStatus GetCalculationStatus()
        {
            if ((this.calculationTask != null) && (this.calculationTask.Status != TaskStatus.RanToCompletion))
            {
                return new UmlageCalculationStatus
                {
                    Basis = this.calculationBasis,
                    Error = ErrorInfo.Factory(this.calculationTask.Exception?.InnerException,
                        new Dictionary<string, object>{{ "Basis", this.calculationBasis?.ToString()}}),
                    Progress = this.calculationTask.IsCompleted ? null : this.calculationStatus,
                };
            }

            return null;
        }
        
        /// <summary>
        /// The cost centres whose bookings of the basis, after the allocations, keep a sum that is
        /// not on an external cost object (none or an internal one), with that sum.
        /// </summary>
        [Permissions.RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen)]
        public KostenstellenSummeListDto GetNichtUmverteilteKostenstellen(BasisDto basis)
        {
            // Runs the same permission check that the attribute names, explicitly at method entry.
            new Permissions.RequiredFunctionAttribute(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen).OnMethodEntry();
            // Chooses the booking table the same way GetLastCalculation does.
            IQueryable<Buchung> query = basis.Type switch
            {
                BasisDto.BasisType.Plan => buchungRepositoryProvider.GetPermissiveRepository<Planbuchung>().All(),
                BasisDto.BasisType.Forecast => buchungRepositoryProvider.GetPermissiveRepository<Forecastbuchung>().All(),
                _ => buchungRepositoryProvider.GetPermissiveRepository<Istbuchung>().All()
            };

            // Sums the year's bookings per cost centre where there is no cost object or where its
            // Bemerkung starts with the internal marker; zero sums are dropped, so a centre with
            // +100 and −100 is omitted.
            var summen = query.ForYear(basis.Year)
                .Where(b => b.Kostenträger == null || b.Kostenträger.Bemerkung.StartsWith(UmlageCalculator.KTrInternIdentifier))
                .GroupBy(b => b.KostenstelleId)
                .Select(g => new { KostenstelleId = g.Key, Summe = g.Sum(b => b.Betrag) })
                .Where(e => e.Summe != decimal.Zero)
                .ToDictionary(e => e.KostenstelleId, e => e.Summe);
            var ids = summen.Keys.ToArray();
            // Loads cost centres including deleted ones and filters them in memory to those with a
            // sum; every id comes from summen, so the lookup below always finds its key.
            var kostenstellen = businessBaseObjectManager.GetKostenstelles(true, DeletedScope.All).Where(k => ids.Contains(k.Id)).ToArray()
                .MapTo<KostenstellenSummeDto>().ToArray();
            foreach (var kostenstelle in kostenstellen)
            {
                kostenstelle.Summe = summen[kostenstelle.Id];
            }

            var result = new KostenstellenSummeListDto { Objects = kostenstellen };
            result.SetMetadata<DataModels.Business.Kostenstelle>(false);
            return result;
        }

        /// <summary>
        /// Keys the allocations by Id together with kind, since the seven kinds are read from
        /// separate sets; a repeated pair would make ToDictionary throw.
        /// </summary>
        private IEnumerable<UmlagePreviewDto> GetUmlagePreviewDtos(IEnumerable<Umlage>list)
        {
            var umlagenDict = list.ToDictionary(e => new { e.Id, Art = e.GetArt() });
            var getIsWritableFunc = this.dataRepository.GetIsWritableFunc<Umlage>();
            // Maps the allocations in one call, then each DTO finds its source again through its
            // own Id and Art to compute IsWritable.
            var result = MapperFactory.Instance.GetMapper().Map<List<UmlagePreviewDto>>(umlagenDict.Values);

            foreach (var dto in result)
            {
                dto.IsWritable = getIsWritableFunc(umlagenDict[new { dto.Id, dto.Art }]);
            }
            
            return result;
        }
    }
}
