using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Utils.Settings;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten
{
    public partial class PersonalkapazitätManager : Manager<PersonalkapazitätManager>
    {
        /// <summary>
        /// The person with its part-time blocks of all bases for the capacity capture; each block
        /// ends the day before the next period of its basis begins.
        /// </summary>
        public KapazitätPersonInfo GetKapazitätPersonInfo(int personId)
        {
            var person = new PermissiveRepository<Person>().All(DeletedScope.All).WithId(personId).Include(p => p.Zeiträume).SingleOrDefault()
                ?? throw new EntityNotFoundException(typeof(Person), personId);

            var teilzeitblöcke = person.Zeiträume.OfType<Teilzeitblock>().OrderBy(t => t.Beginn).Select(t =>
            {
                var dto = Mapper.Map<TeilzeitblockWithKategorieDto>(t);
                dto.Ende = GetEnde(person, t)?.AddDays(-1);
                return dto;
            }).ToArray();

            return new KapazitätPersonInfo
            {
                Person = Mapper.Map<PersonListDto>(person),
                Teilzeitblöcke = teilzeitblöcke,
                IsDeleted = person.DeletedAt.HasValue
            };
        }

        /// <summary>
        /// The actual part-time blocks of the person with their weekly hours; Ende is the last day
        /// of a block.
        /// </summary>
        public IEnumerable<KapazitätZeitraum> GetKapazitätZeiträume(int personId)
        {
            var person = staffManager.People.WithId(personId).Include(p => p.Zeiträume).SingleOrDefault()
                ?? throw new EntityNotFoundException(typeof(Person), personId);

            return person.Zeiträume.OfType<Teilzeitblock>()
                .Where(t => t.BasisType == BasisType.Ist)
                .OrderBy(t => t.Beginn)
                .Select(t => new KapazitätZeitraum
                {
                    Beginn = t.Beginn,
                    Ende = GetEnde(person, t)?.AddDays(-1),
                    HoursPerWeek = t.Teilzeit * 5m * SettingsProvider<DataModels.Controlling.Settings>.Default.WorkHoursPerDay
                })
                .ToArray();
        }

        /// <summary>
        /// The people with a part-time block of the basis in the month range (the whole year
        /// without one) whose department lies under the cost centre (any, without one). Per
        /// block: Value is its capacity weighted by its share of the range, ForeignValue the part
        /// of it given to cost centres outside the cost centre's subtree, ForeignValueInScope the
        /// part given to other cost centres of the subtree than the block's department.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.Kapazitätscontrolling })]
        public IEnumerable<PersonWithZeiträumeListDto> GetPeopleWithZeiträume(BasisDto basis, int? kostenstelleBaseId, int? from, int? until, bool includeKategorieVerteilung = false)
        {
            new RequiredFunctionAttribute(FunctionConstants.ControllingFunctions.Kapazitätscontrolling).OnMethodEntry();
            AssertUmlagenFunctionSatisfied(includeKategorieVerteilung);

            var startDate = new DateTime(basis.Year, from ?? 1, 1);
            var endDate = new DateTime(basis.Year, until ?? 12, 1).AddMonths(1).AddDays(-1);
            var totalMonths = GetTimeFactor(startDate, endDate, (short)basis.Year);
            var basisType = (BasisType)basis.Type;

            var scope = kostenstelleBaseId.HasValue
                ? new HashSet<int>(businessBaseObjectManager.GetKostenstelles(true)
                    .Where(k => k.Id == kostenstelleBaseId.Value || k.AllParents.Any(p => p.Id == kostenstelleBaseId.Value))
                    .Select(k => k.Id))
                : null;

            var people = staffManager.People.Include(p => p.Zeiträume).ToList();
            var teilzeitblockIds = people.SelectMany(p => p.Zeiträume).OfType<Teilzeitblock>().Where(t => t.BasisType == basisType).Select(t => t.Id).ToArray();
            var kategorien = new PermissiveRepository<Personalkategorie>().All().ToDictionary(k => k.Id, k => k.Verteilung);
            var kapazitäten = kostenstellenkapazitätRepository.AllWithoutPermissions()
                .Where(k => k.Year == basis.Year && teilzeitblockIds.Contains(k.TeilzeitblockId))
                .ToList()
                .ToLookup(k => k.TeilzeitblockId);

            var result = new List<PersonWithZeiträumeListDto>();
            foreach (var person in people)
            {
                var zeiträume = new List<ZeitraumDto>();
                var inScope = false;
                foreach (var teilzeitblock in person.Zeiträume.OfType<Teilzeitblock>().Where(t => t.BasisType == basisType).OrderBy(t => t.Beginn))
                {
                    var ende = GetEnde(person, teilzeitblock);
                    var range = new TimeRange { Beginn = teilzeitblock.Beginn, Ende = ende };
                    var factor = range.GetFactor(startDate, endDate, totalMonths);
                    if (factor == decimal.Zero)
                        continue;

                    inScope |= scope == null || scope.Contains(teilzeitblock.AbteilungId);
                    var capacity = teilzeitblock.Teilzeit * (includeKategorieVerteilung ? kategorien[teilzeitblock.KategorieId] : decimal.One);

                    var dto = Mapper.Map<ZeitraumDto>(teilzeitblock);
                    dto.Beginn = teilzeitblock.Beginn < startDate ? startDate : teilzeitblock.Beginn;
                    dto.Ende = ende.HasValue && ende.Value <= endDate ? ende.Value.AddDays(-1) : endDate;
                    dto.Value = capacity * factor;
                    foreach (var kapazität in kapazitäten[teilzeitblock.Id])
                    {
                        var value = capacity * (decimal)kapazität.Anteil * new TimeRange { Beginn = teilzeitblock.Beginn, Ende = ende, Quartal = kapazität.Quartal }.GetFactor(startDate, endDate, totalMonths);
                        if (scope != null && !scope.Contains(kapazität.KostenstelleId))
                            dto.ForeignValue += value;
                        else if (kapazität.KostenstelleId != teilzeitblock.AbteilungId)
                            dto.ForeignValueInScope += value;
                    }

                    if (dto.Value != decimal.Zero)
                    {
                        dto.ForeignHoursPerWeek = dto.HoursPerWeek * dto.ForeignValue / dto.Value;
                        dto.ForeignHoursPerWeekInScope = dto.HoursPerWeek * dto.ForeignValueInScope / dto.Value;
                    }

                    dto.ErfassteQuartale = kapazitäten[teilzeitblock.Id].Where(k => k.Quartal.HasValue).Select(k => k.Quartal.Value).Distinct().OrderBy(q => q).ToArray();
                    zeiträume.Add(dto);
                }

                if (!inScope)
                    continue;

                var personDto = Mapper.Map<PersonWithZeiträumeListDto>(person);
                personDto.Zeiträume = zeiträume;
                result.Add(personDto);
            }

            return result;
        }

        /// <summary>
        /// The begin of the next period (part-time block or exit) of the block's basis, which
        /// ends the block; null while the block is the person's last one.
        /// </summary>
        private static DateTime? GetEnde(Person person, Teilzeitblock teilzeitblock)
        {
            return person.Zeiträume
                .Where(z => z.BasisType == teilzeitblock.BasisType && z.Beginn > teilzeitblock.Beginn)
                .Select(z => (DateTime?)z.Beginn)
                .Min();
        }
    }
}
