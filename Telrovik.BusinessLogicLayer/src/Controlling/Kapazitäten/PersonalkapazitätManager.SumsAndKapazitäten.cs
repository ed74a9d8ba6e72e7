/*
 * Computes staff capacities for controlling from part-time blocks. The rows are each capacity
 * distribution to a cost object or project, plus the part of each cost centre capacity that is
 * left undistributed. Each row is weighted by part-time, the shares and, optionally, the category
 * distribution. GetBaseQuery builds both queries, the date range and its month count, and both
 * public methods call it first. GetSums sums the rows per cost centre, cost object or project,
 * weights each time slice by its overlap with the range, and loads the grouped objects with their
 * parents. GetKapazitäten returns the same rows one by one, with hours per week.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper.QueryableExtensions;
using LinqKit;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Staff;
using System.ComponentModel.DataAnnotations;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessObjects.Business;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using AutoMapper.Extensions.ExpressionMapping;
using Telrovik.DataModels.Staff;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.Shared;
using Telrovik.Utils;
using Telrovik.Utils.Settings;
using Telrovik.BusinessLogicLayer.Mapper;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten
{
    public partial class PersonalkapazitätManager : Manager<PersonalkapazitätManager>
    {
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.Kapazitätscontrolling })]
        public ControllingValueCollection GetSums(BusinessBaseControllingGroupType groupType,
            BasisDto basis, Serialize.Linq.Nodes.ExpressionNode filter = null, int? monthFrom = null,
            int? monthUntil = null, bool includeKategorieVerteilung = false)
        {
            // The check runs before any query is built, so a caller without the allocation
            // function fails even when no rows would match.
            AssertUmlagenFunctionSatisfied(includeKategorieVerteilung);

            var (query, querySchichten, startDate, endDate, totalMonths) =
                GetBaseQuery(basis, filter, monthFrom, monthUntil);

            // Ende is the Beginn of the person's earliest later period of the same BasisType,
            // because the Any excludes periods with another one in between. For example, a block
            // from Jan 1 with later periods from Apr 1 and Sep 1 gets Ende Apr 1; with no later
            // period, Ende stays null.
            var data = query.Select(e => new KapazitätData
            {
                Anteil = (decimal) e.Anteil.Numerator / e.Anteil.Denominator,
                Teilzeit = e.Kostenstellenverteilung.Teilzeitblock.Teilzeit,
                Verteilung = e.Kostenstellenverteilung.Teilzeitblock.Kategorie.Verteilung,
                KostenstellenAnteil = (decimal) e.Kostenstellenverteilung.Anteil.Numerator / e.Kostenstellenverteilung.Anteil.Denominator,
                KostenstelleId = e.Kostenstellenverteilung.KostenstelleId,
                KostenträgerId = e.KostenträgerId,
                ProjektId = e.ProjektId,
                Beginn = e.Kostenstellenverteilung.Teilzeitblock.Beginn,
                Ende = e.Kostenstellenverteilung.Teilzeitblock.Person.Zeiträume
                    .Where(t => t.BasisType == e.Kostenstellenverteilung.Teilzeitblock.BasisType && t.Beginn > e.Kostenstellenverteilung.Teilzeitblock.Beginn
                        && !e.Kostenstellenverteilung.Teilzeitblock.Person.Zeiträume.Any(z => z.BasisType == t.BasisType && z.Beginn < t.Beginn && z.Beginn > e.Kostenstellenverteilung.Teilzeitblock.Beginn))
                    .Select(e2 => (DateTime?) e2.Beginn).FirstOrDefault(),
                Quartal = e.Kostenstellenverteilung.Quartal
            });

            // A row for the undistributed rest gets one minus the sum of its distribution shares.
            // For example, shares 1/2 and 1/4 leave 0.25, and no distributions leave 1 through
            // DefaultIfEmpty(0m). Its cost object and project are null.
            var dataShifts = querySchichten.Select(e => new KapazitätData
            {
                Anteil = 1 - e.Verteilungen.Select(v => (decimal) v.Anteil.Numerator / v.Anteil.Denominator).DefaultIfEmpty(0m).Sum(),
                Teilzeit = e.Teilzeitblock.Teilzeit,
                Verteilung = e.Teilzeitblock.Kategorie.Verteilung,
                KostenstellenAnteil = (decimal) e.Anteil.Numerator / e.Anteil.Denominator,
                KostenstelleId = e.KostenstelleId,
                KostenträgerId = null,
                ProjektId = null,
                Beginn = e.Teilzeitblock.Beginn,
                Ende = e.Teilzeitblock.Person.Zeiträume
                    .Where(t => t.BasisType == e.Teilzeitblock.BasisType && t.Beginn > e.Teilzeitblock.Beginn
                        && !e.Teilzeitblock.Person.Zeiträume.Any(z => z.BasisType == t.BasisType && z.Beginn < t.Beginn && z.Beginn > e.Teilzeitblock.Beginn))
                    .Select(e2 => (DateTime?) e2.Beginn).FirstOrDefault(),
                Quartal = e.Quartal
            });

            // The key holds the time slice as well as the object, so rows of one object with
            // different periods or quarters are summed separately and can each be weighted by
            // their own factor.
            Expression<Func<KapazitätData, GroupKey>> selectKey;
            switch (groupType)
            {
                case BusinessBaseControllingGroupType.Kostenstelle:
                    selectKey = e => new GroupKey { ObjectId = e.KostenstelleId, Beginn = e.Beginn, Ende = e.Ende, Quartal = e.Quartal };
                    break;
                case BusinessBaseControllingGroupType.Kostenträger:
                    selectKey = e => new GroupKey { ObjectId = e.KostenträgerId, Beginn = e.Beginn, Ende = e.Ende, Quartal = e.Quartal };
                    break;
                case BusinessBaseControllingGroupType.Projekt:
                    selectKey = e => new GroupKey { ObjectId = e.ProjektId, Beginn = e.Beginn, Ende = e.Ende, Quartal = e.Quartal };
                    break;
                default:
                    // Only these three group types have an id field on KapazitätData to group by.
                    throw new ArgumentOutOfRangeException(nameof(groupType), "Eine Gruppierung der Kapazitäten ist nur nach Kostenstelle, Kostenträger oder Projekt möglich.");
            }

            Expression<Func<IGrouping<GroupKey, KapazitätData>, Group>> selectData;
            if (includeKategorieVerteilung)
            {
                // With the category distribution, each row is also multiplied by its category's
                // Verteilung. For example, 0.5 × 0.75 × 0.8 × 0.9 = 0.27.
                selectData = e => new Group
                {
                    ObjectId = e.Key.ObjectId,
                    Beginn = e.Key.Beginn,
                    Ende = e.Key.Ende,
                    Quartal = e.Key.Quartal,
                    Value = e.Sum(v => (v.Anteil * v.KostenstellenAnteil) * v.Teilzeit * v.Verteilung)
                };
            }
            else
            {
                selectData = e => new Group
                {
                    ObjectId = e.Key.ObjectId,
                    Beginn = e.Key.Beginn,
                    Ende = e.Key.Ende,
                    Quartal = e.Key.Quartal,
                    Value = e.Sum(v => (v.Anteil * v.KostenstellenAnteil) * v.Teilzeit)
                };
            }

            // The first grouping and sum run in the query; after AsEnumerable, GetFactor weights
            // each slice in memory. The second grouping then adds all slices of one object into a
            // single value.
            var cvs = data.Concat(dataShifts).GroupBy(selectKey).Select(selectData).AsEnumerable()
                .GroupBy(e => e.ObjectId, e => e.Value * e.GetFactor(startDate, endDate, totalMonths))
                .Select(e => new ControllingColumnValue
                    {AGroupId = e.Key, Value = e.Sum(g => g)}).ToArray();

            // A null key is left out here, so with Kostenträger or Projekt grouping the
            // undistributed rests keep a value with no matching group object.
            var ids = cvs.Where(e => e.AGroupId.HasValue).Select(e => e.AGroupId.Value).ToArray();

            var tableData = new ControllingValueCollection();
            switch (groupType)
            {
                case BusinessBaseControllingGroupType.Kostenstelle:
                    // The objects are loaded with their parents, presumably so the caller can show
                    // them in a hierarchy.
                    tableData.AGroupObjects = businessBaseObjectManager.GetKostenstellesWithParentsIncluding(ids).ToArray();
                    break;
                case BusinessBaseControllingGroupType.Kostenträger:
                    tableData.AGroupObjects = businessBaseObjectManager.GetKostenträgersWithParentsIncluding(ids).ToArray();
                    break;
                case BusinessBaseControllingGroupType.Projekt:
                    tableData.AGroupObjects = businessBaseObjectManager.GetProjektsWithParentsIncluding(ids).ToArray();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(groupType));
            }

            tableData.Values = cvs;

            return tableData;
        }

        /// <summary>
        /// The rows that GetSums totals: each capacity distribution and the undistributed rest of
        /// each cost centre capacity, with its value weighted like GetSums and its hours per week.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.Kapazitätscontrolling })]
        public IEnumerable<KapazitätDto> GetKapazitäten(BasisDto basis, Serialize.Linq.Nodes.ExpressionNode filter = null, int? monthFrom = null,
            int? monthUntil = null, bool includeKategorieVerteilung = false)
        {
            // The same function check as the attribute is run directly on entry, before any query
            // is built.
            new RequiredFunctionAttribute(FunctionConstants.ControllingFunctions.Kapazitätscontrolling).OnMethodEntry();
            AssertUmlagenFunctionSatisfied(includeKategorieVerteilung);

            var (query, querySchichten, startDate, endDate, totalMonths) = GetBaseQuery(basis, filter, monthFrom, monthUntil);

            // This is the per-row counterpart of GetSums. The distribution share times the cost
            // centre share times Teilzeit gives the part-time fraction, which is then weighted by
            // the category distribution if requested and by the time factor.
            KapazitätDto SetValues(KapazitätDto dto, Kostenstellenkapazität kapazität, decimal anteil)
            {
                var teilzeitblock = kapazität.Teilzeitblock;
                var ende = GetEnde(teilzeitblock.Person, teilzeitblock);
                var teilzeit = anteil * (decimal)kapazität.Anteil * teilzeitblock.Teilzeit;
                dto.Value = teilzeit * (includeKategorieVerteilung ? teilzeitblock.Kategorie.Verteilung : decimal.One)
                    * new TimeRange { Beginn = teilzeitblock.Beginn, Ende = ende, Quartal = kapazität.Quartal }.GetFactor(startDate, endDate, totalMonths);
                // The value assumes a five-day week. For example, a fraction of 0.5 with 8 work
                // hours per day gives 20 hours.
                dto.HoursPerWeek = teilzeit * 5m * SettingsProvider<DataModels.Controlling.Settings>.Default.WorkHoursPerDay;
                // The row's dates are clipped to the range, and Ende is made inclusive. A next
                // period starting Jul 1 within the range gives Jun 30; a later or missing one
                // gives endDate.
                dto.Beginn = teilzeitblock.Beginn < startDate ? startDate : teilzeitblock.Beginn;
                dto.Ende = ende.HasValue && ende.Value <= endDate ? ende.Value.AddDays(-1) : endDate;
                return dto;
            }

            // The Includes load the person's periods and the category that SetValues reads before
            // ToArray ends the query. The Select then runs in memory and only when the final
            // ToArray enumerates it.
            var verteilungen = query.IncludeReferences<Kapazitätsverteilung, KapazitätDto>()
                .Include(v => v.Kostenstellenverteilung.Teilzeitblock.Person.Zeiträume)
                .Include(v => v.Kostenstellenverteilung.Teilzeitblock.Kategorie)
                .ToArray()
                .Select(v => SetValues(Mapper.Map<KapazitätDto>(v), v.Kostenstellenverteilung, (decimal)v.Anteil));
            // Verteilungen is included so the undistributed rest can be computed in memory, as in
            // GetSums.
            var schichten = querySchichten.IncludeReferences<Kostenstellenkapazität, KapazitätDto>()
                .Include(k => k.Teilzeitblock.Person.Zeiträume)
                .Include(k => k.Teilzeitblock.Kategorie)
                .Include(k => k.Verteilungen)
                .ToArray()
                .Select(k => SetValues(Mapper.Map<KapazitätDto>(k), k, decimal.One - k.Verteilungen.Sum(v => (decimal)v.Anteil)));

            // Rows whose value is zero are dropped, for example a capacity that is fully
            // distributed.
            return verteilungen.Concat(schichten).Where(k => k.Value != decimal.Zero).ToArray();
        }

        /// <summary>
        /// Only the allocation function may see capacities weighted with the category distribution.
        /// </summary>
        private void AssertUmlagenFunctionSatisfied(bool includeKategorieVerteilung)
        {
            // Without includeKategorieVerteilung, no function is checked here.
            if (includeKategorieVerteilung && !kostenstellenkapazitätRepository.CurrentPerson.SatisfiesFunction(Functions.ControllingFunctions.FinanzcontrollingFunctions.Umlagen))
                throw new TelrovikSecurityException("Sie sind nicht berechtigt, die Kapazitäten nach Kategorieverteilung abzurufen.", new Minimal[0]);
        }

        /// <summary>
        /// The capacity distributions and the capacities of the basis that are current in the month
        /// range (the whole year without one), both restricted by the filter on KapazitätDto, with
        /// the range and its length in months. Cost objects and projects of the filter do not apply
        /// to the capacities themselves.
        /// </summary>
        private (IQueryable<Kapazitätsverteilung> query, IQueryable<Kostenstellenkapazität> querySchichten, DateTime startDate, DateTime endDate, decimal totalMonths)
            GetBaseQuery(BasisDto basis, Serialize.Linq.Nodes.ExpressionNode filter, int? monthFrom, int? monthUntil)
        {
            // The range runs from the first day of monthFrom (January if none) to the last day of
            // monthUntil (December if none). For example, monthUntil 2 in 2024 gives Mar 1 minus
            // one day, which is Feb 29.
            var startDate = new DateTime(basis.Year, monthFrom ?? 1, 1);
            var endDate = new DateTime(basis.Year, monthUntil ?? 12, 1).AddMonths(1).AddDays(-1);
            var kapazitäten = Umlagen.UmlageCalculator.GetCurrentKapazitäten(kostenstellenkapazitätRepository.All(), basis.Year, (DataModels.Controlling.BasisType)basis.Type, monthFrom, monthUntil);
            // Distributions are kept only if their cost centre capacity is among the current
            // capacities, so both queries cover the same capacities.
            var query = kapazitätsverteilungRepository.All().Where(v => kapazitäten.Any(k => k.Id == v.KostenstellenverteilungId));
            var querySchichten = kapazitäten;

            if (filter != null)
            {
                var dtoFilter = filter.ToBooleanExpression<KapazitätDto>();
                // The filter is written against KapazitätDto and is mapped onto each entity type.
                query = query.Where(Mapper.MapExpression<Expression<Func<Kapazitätsverteilung, bool>>>(dtoFilter));
                querySchichten = querySchichten.Where(Mapper.MapExpression<Expression<Func<Kostenstellenkapazität, bool>>>(ExpressionReducer.Reduce(KStMemberEliminator.Eliminate(dtoFilter))));
            }

            // The month count from GetTimeFactor is what GetFactor later divides the overlap by,
            // and callers receive it with the range.
            return (query, querySchichten, startDate, endDate, GetTimeFactor(startDate, endDate, (short)basis.Year));
        }

        /// <summary>
        /// One capacity row as projected in the query, with the shares already turned into
        /// decimals.
        /// </summary>
        private class KapazitätData
        {
            public decimal Anteil { get; set; }
            public decimal Teilzeit { get; set; }
            public decimal Verteilung { get; set; }
            public decimal KostenstellenAnteil { get; set; }
            public int KostenstelleId { get; set; }
            public int? KostenträgerId { get; set; }
            public int? ProjektId { get; set; }
            public DateTime Beginn { get; set; }
            public DateTime? Ende { get; set; }
            public byte? Quartal { get; set; }
        }

        /// <summary>
        /// The time slice of each grouping key is kept so that GetFactor can be applied after the
        /// database sum.
        /// </summary>
        private class GroupKey
        {
            public int? ObjectId { get; set; }
            public DateTime Beginn { get; set; }
            public DateTime? Ende { get; set; }
            public byte? Quartal { get; set; }
        }

        /// <summary>
        /// The summed value of one object in one time slice; GetFactor weights it by the slice's
        /// overlap with the period.
        /// </summary>
        private class Group : TimeRange
        {
            /// <summary>
            /// The id is null for undistributed rests grouped by Kostenträger or Projekt.
            /// </summary>
            public int? ObjectId { get; set; }
            public decimal Value { get; set; }
        }
    }
}
