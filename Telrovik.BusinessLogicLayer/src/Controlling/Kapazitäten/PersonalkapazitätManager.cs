/*
 * Reads the capacity distributions of a person's part-time block for a year and optional quarter,
 * decides whether the current person may see them and create new ones, and lists the cost centres,
 * cost objects and projects offered for capture. GetKapazitätsverteilungen loads the block, works
 * out write access, rejects periods after the person's exit, then either builds the editor DTO or
 * throws a security exception. Visibility comes from write access or from the permission-filtered
 * repository, while creating also depends on the plannable periods in the controlling settings.
 * GetTimeFactor is a separate helper that clamps a date range to one year.
 */
using AutoMapper.QueryableExtensions;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Staff;
using Telrovik.DataModels;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.Utils.Settings;
using LinqKit;
using System;
using System.Data.Entity;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten
{
    [RequiredModule(LicenseModule.Controlling)]
    public partial class PersonalkapazitätManager : Manager<PersonalkapazitätManager>
    {
        private readonly DataRepository<Kostenstellenkapazität> kostenstellenkapazitätRepository;
        private readonly DataRepository<Kapazitätsverteilung> kapazitätsverteilungRepository;
        private readonly StaffManager staffManager;
        private readonly BusinessBaseObjectManager businessBaseObjectManager;
        private readonly RepositoryTransactionFactory transactionFactory;

        public PersonalkapazitätManager(StaffManager staffManager,
            BusinessBaseObjectManager businessBaseObjectManager,
            DataRepository<Kostenstellenkapazität> kostenstellenkapazitätRepository,
            DataRepository<Kapazitätsverteilung> kapazitätsverteilungRepository,
            RepositoryTransactionFactory transactionFactory)
        {
            this.kostenstellenkapazitätRepository = kostenstellenkapazitätRepository;
            this.staffManager = staffManager;
            this.businessBaseObjectManager = businessBaseObjectManager;
            this.kapazitätsverteilungRepository = kapazitätsverteilungRepository;
            this.transactionFactory = transactionFactory;
        }

        public BusinessObjects.Controlling.Kapazitäten.KapazitätsverteilungenEditorDto GetKapazitätsverteilungen(int teilzeitblockId,
            int year,
            byte? quartal = null)
        {
            // The third out value is true when the person is deleted, so a deleted person's
            // capacities can be read but CanCreate stays false.
            var teilzeitblock = GetTeilzeitblock(teilzeitblockId, out var isWriteable, out var isSimulated);
            AssertValidQuartal(quartal, teilzeitblock);
            AssertBeforeAustritt(year,
                quartal,
                teilzeitblock,
                "Es können keine Kapazitäten für " + (quartal.HasValue ? "Q" + quartal.Value + "/" + year : year.ToString()) + " abgerufen werden, weil das nach dem Austrittsdatum liegt.");

            var kapazitäten = GetKapazitäten(teilzeitblockId, year, quartal);
            // Write access alone suffices; otherwise the caller must see at least one capacity
            // through its cost centre, and with no capacities at all this falls through to the
            // exception.
            if (isWriteable || IsAnyKostenstellePermissioned(kapazitäten))
            {
                // Creating needs positive part time, a person that is not deleted and write
                // access, plus one of three things: the Administration function, a configured
                // plannable period, or an Ist basis requested for the whole year whose year has a
                // plannable entry for some quarter and that already has capacities.
                var editorDto = new BusinessObjects.Controlling.Kapazitäten.KapazitätsverteilungenEditorDto
                {
                    CanCreate = teilzeitblock.Teilzeit > 0
                                && !isSimulated
                                && (kostenstellenkapazitätRepository.CurrentPerson.SatisfiesFunction(Functions.Administration)
                                    || IsPlannable(teilzeitblock.BasisType, year, quartal)
                                    || teilzeitblock.BasisType == BasisType.Ist && !quartal.HasValue && IsPlannableIgnoreQuartal(teilzeitblock.BasisType, year) && kapazitäten.Any())
                                && isWriteable
                };

                AddVerteilungen(editorDto, kapazitäten);

                return editorDto;
            }

            throw new TelrovikSecurityException("Sie sind nicht berechtigt, die Kapazitäten dieser Person für den gewählten Zeitraum einzusehen.");
        }

        /// <summary>
        /// The cost centres, cost objects and projects offered in the capacity capture of the
        /// person for the basis: the active ones plus those the person's capacities already use.
        /// </summary>
        public BusinessObjects.Business.BaseObjectsDto GetKapazitätBaseObjects(int personId, BusinessObjects.Controlling.Finanzcontrolling.BasisDto basis)
        {
            // Uses AllWithoutPermissions, unlike the All query in IsAnyKostenstellePermissioned,
            // so ids are collected from every capacity of the person for that basis type and year.
            var kapazitäten = kostenstellenkapazitätRepository.AllWithoutPermissions()
                .Where(k => k.Teilzeitblock.PersonId == personId && k.Teilzeitblock.BasisType == (BasisType)basis.Type && k.Year == basis.Year);
            // kapazitäten is still a query, so each ToArray here runs it again against the
            // database.
            var kostenträgerIds = kapazitäten.SelectMany(k => k.Verteilungen).Where(v => v.KostenträgerId != null).Select(v => v.KostenträgerId.Value).Distinct().ToArray();
            var projektIds = kapazitäten.SelectMany(k => k.Verteilungen).Where(v => v.ProjektId != null).Select(v => v.ProjektId.Value).Distinct().ToArray();
            return new BusinessObjects.Business.BaseObjectsDto
            {
                Kostenstellen = businessBaseObjectManager.GetActiveKostenstellesWithParentsIncluding(kapazitäten.Select(k => k.KostenstelleId).Distinct().ToArray()).ToArray(),
                Kostenträger = businessBaseObjectManager.GetControllingKostenträgerList(k => !kostenträgerIds.Contains(k.Id))
                    .Concat(businessBaseObjectManager.GetControllingKostenträgerList(k => kostenträgerIds.Contains(k.Id), true)).ToArray(),
                Projekte = businessBaseObjectManager.GetControllingProjektList(p => !projektIds.Contains(p.Id))
                    .Concat(businessBaseObjectManager.GetControllingProjektList(p => projektIds.Contains(p.Id), true)).ToArray()
            };
        }

        private void AssertBeforeAustritt(int year,
            byte? quartal,
            Teilzeitblock teilzeitblock,
            string errorMsg)
        {
            // First day of the quarter, e.g. Q3 gives month (3 - 1) * 3 + 1 = 7, so 1 July;
            // without a quarter, 1 January.
            var startDate = quartal.HasValue ? new DateTime(year, (quartal.Value - 1) * 3 + 1, 1) : new DateTime(year, 1, 1);
            var austrittTeilzeitblöcke = staffManager.People
                                                     .WithId(teilzeitblock.PersonId)
                                                     .SelectMany(e => e.Zeiträume);
            // The last day before the exit decides. With an exit beginning 1 July 2023 that day is
            // 30 June 2023: any 2024 request fails, Q3/2023 fails because 1 July <= 1 July, while
            // Q2/2023 and the whole of 2023 pass. The basis types are compared as integers.
            if (austrittTeilzeitblöcke.Any(a => a is Austritt
                                               && (int)a.BasisType == (int)teilzeitblock.BasisType
                                               && (year > DbFunctions.AddDays(a.Beginn, -1).Value.Year
                                                   || (year == DbFunctions.AddDays(a.Beginn, -1).Value.Year
                                                       && quartal.HasValue
                                                       && a.Beginn <= startDate))))
            {
                // The exception names "year" as its parameter even when the quarter caused it.
                throw new ArgumentOutOfRangeException("year", errorMsg);
            }
        }

        private void AddVerteilungen(BusinessObjects.Controlling.Kapazitäten.KapazitätsverteilungenEditorDto editorDto,
            IQueryable<Kostenstellenkapazität> kapazitäten)
        {
            // Materialises the capacities once, keyed by id, so the writable check below runs on
            // the same loaded entities that were mapped.
            var kapazitätenById = kapazitäten.IncludeReferences<Kostenstellenkapazität, BusinessObjects.Controlling.Kapazitäten.KostenstellenkapazitätDto>()
                                             .ToDictionary(k => k.Id);
            var writableFunc = kostenstellenkapazitätRepository.GetIsWritableFunc();
            editorDto.Kapazitäten = kapazitätenById.Values
                                                   .MapTo<BusinessObjects.Controlling.Kapazitäten.KostenstellenkapazitätDto>();
            // Each DTO is matched back to its entity by id to apply the repository's write rule
            // per capacity.
            foreach (var kapazität in editorDto.Kapazitäten)
            {
                kapazität.IsWritable = writableFunc(kapazitätenById[kapazität.Id]);
            }
        }

        private static bool IsPlannable(BasisType basisType, int year, byte? quartal)
        {
            // A settings entry without a quarter covers the whole year and each quarter; one with
            // a quarter matches only that quarter. E.g. (Plan, 2024, 2) matches Q2/2024 but not a
            // whole-year request with no quarter.
            return SettingsProvider<DataModels.Controlling.Settings>.Default.PersonalkapazitätenBases.Any(e => e.Item1 == basisType
                                                                                                               && e.Item2 == year
                                                                                                               && (!e.Item3.HasValue
                                                                                                                   || e.Item3 == quartal));
        }

        private static bool IsPlannableIgnoreQuartal(BasisType basisType, int year)
        {
            // Ignores the quarter part, so (Plan, 2024, 2) does match a whole-year request for
            // 2024.
            return SettingsProvider<DataModels.Controlling.Settings>.Default.PersonalkapazitätenBases.Any(e => e.Item1 == basisType
                                                                                                               && e.Item2 == year);
        }

        /// <summary>
        /// Loads the part-time block with its person and capacities. It is writable with the
        /// Kapazitätscontrolling function, or for the person itself with the function to edit its
        /// own capacities.
        /// </summary>
        private Teilzeitblock GetTeilzeitblock(int teilzeitblockId, out bool isWriteable, out bool isDeleted)
        {
            // SingleOrDefault yields null when no block has the id, and the ?? turns that into
            // EntityNotFoundException.
            var teilzeitblock = staffManager.People.SelectMany(p => p.Teilzeitblöcke)
                                    .Include(t => t.Person)
                                    .Include(t => t.Kapazitäten)
                                    .SingleOrDefault(t => t.Id == teilzeitblockId)
                                ?? throw new EntityNotFoundException(typeof(Teilzeitblock), teilzeitblockId);
            var currentPerson = kostenstellenkapazitätRepository.CurrentPerson;
            // Kapazitätscontrolling grants write access to any block; the Kapazitäten function
            // only to the current person's own blocks.
            isWriteable = currentPerson.SatisfiesFunction(Functions.ControllingFunctions.Kapazitätscontrolling)
                          || teilzeitblock.PersonId == currentPerson.Id && currentPerson.SatisfiesFunction(Functions.ControllingFunctions.Kapazitäten);
            isDeleted = teilzeitblock.Person.DeletedAt != null;
            return teilzeitblock;
        }

        /// <summary>
        /// True if the current person may see at least one of the capacities through its cost
        /// centre.
        /// </summary>
        private bool IsAnyKostenstellePermissioned(IQueryable<Kostenstellenkapazität> kapazitäten)
        {
            // ids stays a query, so the Contains runs inside the permission-filtered query instead
            // of loading the ids first.
            var ids = kapazitäten.Select(k => k.Id);
            return kostenstellenkapazitätRepository.All().Any(k => ids.Contains(k.Id));
        }

        /// <summary>
        /// Months from start to end (both inclusive) that lie in the given year, e.g. 1 January to
        /// 31 March gives 3 and 16 to 30 April gives 0.5.
        /// </summary>
        internal static decimal GetTimeFactor(DateTime start, DateTime end, short year)
        {
            // Clamps the range to the given year, e.g. 15 November 2023 to 31 March 2024 with year
            // 2024 becomes 1 January to 31 March 2024.
            var from = start.Year < year ? new DateTime(year, 1, 1) : start;
            var until = end.Year > year ? new DateTime(year, 12, 31) : end;
            // A range wholly outside the year leaves from after until, e.g. an end in 2023 for
            // year 2024 keeps until in 2023 while from is 1 January 2024, giving zero.
            return from > until ? decimal.Zero : (decimal)TimeRange.GetMonths(from, until);
        }
    }
}
