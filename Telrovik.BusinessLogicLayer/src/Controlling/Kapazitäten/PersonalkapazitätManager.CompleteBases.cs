/*
 * Works out which capacity bases have complete data. Candidate periods come from the cost-centre
 * capacity records: each basis type and year, plus each quarter for Ist. A period passes when
 * every Teilzeitblock of staffManager.People that is in effect then, with positive Teilzeit, has a
 * capacity entry with a positive share for it. Year-level and quarter-level results are joined
 * into one list of BasisDto objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DelegateDecompiler;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.DataAccessLayer.Helpers;
using Telrovik.DataModels;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Shared;
using LinqKit;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten
{
    public partial class PersonalkapazitätManager : Manager<PersonalkapazitätManager>
    {

        /// <summary>
        /// A period in which no block qualifies still passes, because All on an empty sequence is
        /// true.
        /// </summary>
        internal IEnumerable<BasisDto> GetKapazitätenCompleteBases()
        {
            // Distinct pairs of basis type and year, taken from the Teilzeitblock each capacity
            // record belongs to; these are the candidate year-level bases.
            var available = kostenstellenkapazitätRepository.AllWithoutPermissions().Select(k => new
            {
                BasisType = k.Teilzeitblock.BasisType,
                k.Year
            }).Distinct();

            // Distinct year and quarter pairs of the Ist records only; Quartal is null for records
            // kept per whole year.
            var availableKapazitäten = kostenstellenkapazitätRepository.AllWithoutPermissions().Where(k => k.Teilzeitblock.BasisType == BasisType.Ist).Select(k => new
            {
                k.Year,
                k.Quartal

            }).Distinct();
            // Keeps only years in which every Ist pair has a quarter, so a year with even one
            // yearly record gets no quarter-level bases; ToArray evaluates this now so the array
            // can be used inside the next query.
            var quartalYears = availableKapazitäten.GroupBy(e => e.Year).Where(e => e.All(k => k.Quartal.HasValue)).Select(e => e.Key).ToArray();

            var people = staffManager.People;

            // Quarter Q runs from month (Q-1)*3+1 through month Q*3; for Q=2 in 2023 the bounds
            // are 2023-04-01 inclusive and new DateTime(2023, 6, 1).AddMonths(1) = 2023-07-01
            // exclusive. A block counts if it starts inside the quarter, or starts earlier and no
            // p.Zeiträume entry of the same basis type starts after it and on or before the
            // quarter start. Each counted block needs a capacity with positive Numerator in that
            // year whose Quartal is null or equals Q.
            var quartale = availableKapazitäten.Where(b => quartalYears.Contains(b.Year) && people.SelectMany(p => p.Teilzeitblöcke.Where(t => t.BasisType == BasisType.Ist && t.Teilzeit > 0 && t.Beginn < new DateTime(b.Year, b.Quartal.Value * 3, 1).AddMonths(1)
                && (t.Beginn >= new DateTime(b.Year, (b.Quartal.Value - 1) * 3 + 1, 1) || (t.Beginn < new DateTime(b.Year, (b.Quartal.Value - 1) * 3 + 1, 1) && !p.Zeiträume.Any(t2 => t2.BasisType == t.BasisType && t2.Beginn <= new DateTime(b.Year, (b.Quartal.Value - 1) * 3 + 1, 1) && t2.Beginn > t.Beginn)))))
                .All(t => t.Kapazitäten.Any(k => k.Anteil.Numerator > 0 && k.Year == b.Year && (!k.Quartal.HasValue || k.Quartal == b.Quartal.Value))))
                .Select(b => new QuartalBasisDto
                {
                    Type = BasisDto.BasisType.Ist,
                    Year = b.Year,
                    Quartal = b.Quartal.Value
                }).AsDbQuery().Decompile().ToArray();

            // An Ist year passes only if that test holds for all four calendar quarters, written
            // out with fixed bounds at months 1, 4, 7 and 10. Other basis types, concatenated
            // below, are tested once for the whole year, and their capacities need only the
            // matching year.
            var query = available.Where(b => b.BasisType == BasisType.Ist
                && people.SelectMany(p => p.Teilzeitblöcke.Where(t => t.BasisType == b.BasisType && t.Teilzeit > 0 && t.Beginn < new DateTime(b.Year, 4, 1)
                    && (t.Beginn >= new DateTime(b.Year, 1, 1) || (t.Beginn < new DateTime(b.Year, 1, 1) && !p.Zeiträume.Any(t2 => t2.BasisType == t.BasisType && t2.Beginn <= new DateTime(b.Year, 1, 1) && t2.Beginn > t.Beginn)))))
                    .All(t => t.Kapazitäten.Any(k => k.Anteil.Numerator > 0 && k.Year == b.Year && (!k.Quartal.HasValue || k.Quartal == 1)))
                && people.SelectMany(p => p.Teilzeitblöcke.Where(t => t.BasisType == b.BasisType && t.Teilzeit > 0 && t.Beginn < new DateTime(b.Year, 7, 1)
                    && (t.Beginn >= new DateTime(b.Year, 4, 1) || (t.Beginn < new DateTime(b.Year, 4, 1) && !p.Zeiträume.Any(t2 => t2.BasisType == t.BasisType && t2.Beginn <= new DateTime(b.Year, 4, 1) && t2.Beginn > t.Beginn)))))
                    .All(t => t.Kapazitäten.Any(k => k.Anteil.Numerator > 0 && k.Year == b.Year && (!k.Quartal.HasValue || k.Quartal == 2)))
                && people.SelectMany(p => p.Teilzeitblöcke.Where(t => t.BasisType == b.BasisType && t.Teilzeit > 0 && t.Beginn < new DateTime(b.Year, 10, 1)
                    && (t.Beginn >= new DateTime(b.Year, 7, 1) || (t.Beginn < new DateTime(b.Year, 7, 1) && !p.Zeiträume.Any(t2 => t2.BasisType == t.BasisType && t2.Beginn <= new DateTime(b.Year, 7, 1) && t2.Beginn > t.Beginn)))))
                    .All(t => t.Kapazitäten.Any(k => k.Anteil.Numerator > 0 && k.Year == b.Year && (!k.Quartal.HasValue || k.Quartal == 3)))
                && people.SelectMany(p => p.Teilzeitblöcke.Where(t => t.BasisType == b.BasisType && t.Teilzeit > 0 && t.Beginn < new DateTime(b.Year + 1, 1, 1)
                    && (t.Beginn >= new DateTime(b.Year, 10, 1) || (t.Beginn < new DateTime(b.Year, 10, 1) && !p.Zeiträume.Any(t2 => t2.BasisType == t.BasisType && t2.Beginn <= new DateTime(b.Year, 10, 1) && t2.Beginn > t.Beginn)))))
                    .All(t => t.Kapazitäten.Any(k => k.Anteil.Numerator > 0 && k.Year == b.Year && (!k.Quartal.HasValue || k.Quartal == 4))))
                .Select(b => new BasisDto
                {
                    Type = (BasisDto.BasisType)b.BasisType,
                    Year = b.Year
                })
                .Concat(available.Where(b => b.BasisType != BasisType.Ist
                    && people.SelectMany(p => p.Teilzeitblöcke.Where(t => t.BasisType == b.BasisType && t.Teilzeit > 0 && t.Beginn.Year < b.Year + 1
                        && (t.Beginn.Year >= b.Year || (t.Beginn.Year < b.Year && !p.Zeiträume.Any(t2 => t2.BasisType == t.BasisType && t2.Beginn <= new DateTime(b.Year, 1, 1) && t2.Beginn > t.Beginn)))))
                        .All(t => t.Kapazitäten.Any(k => k.Anteil.Numerator > 0 && k.Year == b.Year)))
                    .Select(b => new BasisDto
                    {
                        Type = (BasisDto.BasisType)b.BasisType,
                        Year = b.Year
                    }))
                .AsDbQuery().Decompile().ToArray();
            // Year-level entries come before quarter-level entries in the returned sequence.
            return query.Concat(quartale);
        }
    }
}
