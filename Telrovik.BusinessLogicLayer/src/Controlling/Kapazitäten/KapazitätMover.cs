/*
 * Moves cost-center capacity shares (Kostenstellenkapazität) and their distributions
 * (Kapazitätsverteilung) between the part-time blocks of a person. DuplicateKapazitäten copies one
 * block's shares for the target's year and quarter, then copies their distributions onto the new
 * rows. MergeKapazitäten replaces the shares of several blocks for one period with time- and
 * part-time-weighted averages owned by the target. The two ReassignKapazitäten overloads repoint
 * existing rows to another block without copying them. Quarters are derived as (month + 2) / 3,
 * and a null quarter marks a share that covers the whole year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Staff;
using Telrovik.DataAccessLayer.Helpers;
using Telrovik.DataModels;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.Utils;
using LinqKit;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten
{
    internal class KapazitätMover : ICanMoveKapazitäten
    {
        private readonly PermissiveRepository<Kostenstellenkapazität> kapazitätRepository;
        private readonly PermissiveRepository<Kapazitätsverteilung> verteilungRepository;
        private readonly PermissiveRepository<Person> personRepository;

        /// <summary>
        /// Chains to the other constructor with newly created repositories, one for each entity
        /// type this class touches.
        /// </summary>
        public KapazitätMover() : this(
            new PermissiveRepository<Kostenstellenkapazität>(),
            new PermissiveRepository<Kapazitätsverteilung>(),
            new PermissiveRepository<Person>())
        {
        }

        public KapazitätMover(
            PermissiveRepository<Kostenstellenkapazität> kapazitätRepository,
            PermissiveRepository<Kapazitätsverteilung> verteilungRepository,
            PermissiveRepository<Person> personRepository)
        {
            this.kapazitätRepository = kapazitätRepository;
            this.verteilungRepository = verteilungRepository;
            this.personRepository = personRepository;
        }

        public void DuplicateKapazitäten(Teilzeitblock source, Teilzeitblock target)
        {
            // Takes shares of the target's year that are yearly or match the target's start
            // quarter. For example, a target beginning in May gives (5 + 2) / 3 = 2, so Q2 and
            // null-quarter rows qualify. The same query is reused after the insert to find the
            // copies.
            var kapazitätenOfYear = kapazitätRepository.All()
                .Where(e => e.Year == target.Beginn.Year &&
                            (e.Quartal == null || e.Quartal == (target.Beginn.Month + 2) / 3));
            var kapazitäten = kapazitätenOfYear
                .Where(e => e.TeilzeitblockId == source.Id);
            // The copies keep the source rows' amounts, audit fields and person id, and only the
            // block id changes to the target.
            kapazitätRepository.Insert(kapazitäten,
                e => new Kostenstellenkapazität
                {
                    Anteil = e.Anteil,
                    CreatedAt = e.CreatedAt,
                    CreatedById = e.CreatedById,
                    KostenstelleId = e.KostenstelleId,
                    ModifiedAt = e.ModifiedAt,
                    ModifiedById = e.ModifiedById,
                    Quartal = e.Quartal,
                    TeilzeitblockId = target.Id,
                    Year = e.Year,
                    TeilzeitblockPersonId = e.TeilzeitblockPersonId
                });

            // Source distributions are filtered through their parent share using the same year and
            // quarter rule, so they belong to the shares copied above.
            var queryVerteilungen = verteilungRepository.All()
                .Where(e => e.Kostenstellenverteilung.TeilzeitblockId == source.Id &&
                            e.Kostenstellenverteilung.Year == target.Beginn.Year &&
                            (e.Kostenstellenverteilung.Quartal == null ||
                             e.Kostenstellenverteilung.Quartal == (target.Beginn.Month + 2) / 3));
            // The copied shares are found again by the target id. Distributions are then attached
            // through a matching cost center and quarter, so this step relies on the insert above.
            var queryKapazitäten = kapazitätenOfYear.Where(e => e.TeilzeitblockId == target.Id);

            // Pairs each source distribution with the copied share that has the same cost center
            // and quarter, which supplies the new parent id KStKapaId.
            var jointQuery = queryVerteilungen
                .Join(
                    queryKapazitäten,
                    v => new { v.Kostenstellenverteilung.KostenstelleId, v.Kostenstellenverteilung.Quartal },
                    k => new { k.KostenstelleId, k.Quartal },
                    (v, k) => new
                    {
                        Verteilung = v,
                        KStKapaId = k.Id
                    });

            // New distributions take over the source values but hang under the copied share
            // instead of the original one.
            verteilungRepository.Insert(jointQuery,
                e => new Kapazitätsverteilung
                {
                    Anteil = e.Verteilung.Anteil,
                    CreatedAt = e.Verteilung.CreatedAt,
                    CreatedById = e.Verteilung.CreatedById,
                    Kommentar = e.Verteilung.Kommentar,
                    KostenstellenverteilungId = e.KStKapaId,
                    KostenträgerId = e.Verteilung.KostenträgerId,
                    ModifiedAt = e.Verteilung.ModifiedAt,
                    ModifiedById = e.Verteilung.ModifiedById,
                    ProjektId = e.Verteilung.ProjektId
                });
        }

        /// <summary>
        /// At least two blocks are needed, because the second-earliest begin date picks the merge
        /// period; with fewer, ElementAt(1) throws.
        /// </summary>
        public void MergeKapazitäten(Teilzeitblock target, params Teilzeitblock[] mergedTeilzeitblöcke)
        {
            var tbIds = mergedTeilzeitblöcke.Select(e => e.Id);
            var dates = mergedTeilzeitblöcke.Select(e => e.Beginn).OrderBy(e => e);
            // Example: begin dates of 15 March, 1 August and 1 November give 1 August, so quarter
            // (8 + 2) / 3 = 3 of that year is merged.
            var mergeDate = dates.ElementAt(1);

            // A local function, so the same filter drives both the read below and the delete at
            // the end.
            Expression<Func<Kostenstellenkapazität, bool>> KapazitätenToMerge() => e =>
                tbIds.Any(i => i == e.TeilzeitblockId) &&
                e.Year == mergeDate.Year &&
                (e.Quartal == null || e.Quartal.Value == (mergeDate.Month + 2) / 3);

            // Deleted is true for rows owned by a block other than the target.
            var allKapas = kapazitätRepository.All()
                .Where(KapazitätenToMerge())
                .Select(k => new {Kapa = k, Deleted = k.TeilzeitblockId != target.Id})
                .AsEnumerable();

            // Start of the weighting window: the earliest begin date if it falls in the merge
            // year, otherwise 1 January of that year.
            var from = dates.First().Year == mergeDate.Year ? dates.First() : new DateTime(mergeDate.Year, 1, 1);

            var last = dates.Last();
            // End of the window: the day before the person's next same-basis period starting after
            // the latest merged begin, or DateTime.MaxValue if none follows.
            var until = target.Person.Zeiträume
                            .Where(e => e.BasisType == target.BasisType && e.Beginn > last)
                            .OrderBy(e => e.Beginn)
                            .FirstOrDefault()
                            ?.Beginn.AddDays(-1) ?? DateTime.MaxValue;

            // Only blocks that own at least one selected share get a factor. Each block's own end
            // is the day before its next same-basis period.
            var mergeFactors = mergedTeilzeitblöcke
                .Where(e => allKapas.Select(k => k.Kapa.TeilzeitblockId).Distinct().Any(id => id == e.Id))
                .Select(e =>
                {
                    var blockUntil = target.Person.Zeiträume
                                         .Where(z => z.BasisType == e.BasisType && z.Beginn > e.Beginn)
                                         .OrderBy(z => z.Beginn)
                                         .FirstOrDefault()
                                         ?.Beginn.AddDays(-1) ?? DateTime.MaxValue;
                    return new {Id = e.Id, Teilzeit = e.Teilzeit, Factor = GetMergeFactor(e, blockUntil, from, until)};
                })
                .ToArray();

            // Each weight is the time factor times the block's part-time value. For example,
            // factors of 1/2 at Teilzeit 1 and 1/2 at Teilzeit 0.5 give 1/2 and 1/4.
            var mergeFactorsDict =
                mergeFactors.ToDictionary(e => e.Id, e => e.Factor * (Fraction)e.Teilzeit);

            // Dividing by this total normalizes the weights: with 1/2 and 1/4 the total is 3/4, so
            // the effective weights are 2/3 and 1/3.
            var totalFactorWithTeilzeit = mergeFactorsDict.Values.Sum(e => e);

            // Shares are grouped by cost center only and averaged with those weights, so 0.6 and
            // 0.2 become 0.6 × 2/3 + 0.2 × 1/3 ≈ 0.467. Year, quarter and audit fields come from
            // each group's first row. Distributions are grouped by cost unit, project and comment,
            // with an empty comment counted as null. Each becomes an absolute amount of its old
            // parent share, which is weighted, summed and divided by the new share.
            var newKapa = allKapas
                .GroupBy(e => e.Kapa.KostenstelleId)
                .Select(e => new
                {
                    Kapazität = e.First().Kapa,
                    Anteil = e.Sum(k => k.Kapa.Anteil * mergeFactorsDict[k.Kapa.TeilzeitblockId] / totalFactorWithTeilzeit),
                    Verteilungen = e.SelectMany(k => k.Kapa.Verteilungen.Select(v => new {Verteilung = v, Deleted = k.Deleted}))
                })
                .Select(e => new
                {
                    Kapazität = e.Kapazität,
                    Anteil = e.Anteil,
                    Verteilungen = e.Verteilungen
                        .GroupBy(v => new { v.Verteilung.KostenträgerId, v.Verteilung.ProjektId, Kommentar = string.IsNullOrEmpty(v.Verteilung.Kommentar) ? null : v.Verteilung.Kommentar })
                        .Select(g => new
                        {
                            Verteilung = g.First().Verteilung,
                            Anteil = g.Sum(v => v.Verteilung.Anteil * (mergeFactorsDict[v.Verteilung.Kostenstellenverteilung.TeilzeitblockId] / totalFactorWithTeilzeit) * v.Verteilung.Kostenstellenverteilung.Anteil) / e.Anteil
                        })
                }).Select(e => new Kostenstellenkapazität
                {
                    Anteil = e.Anteil,
                    CreatedAt = e.Kapazität.CreatedAt,
                    CreatedById = e.Kapazität.CreatedById,
                    KostenstelleId = e.Kapazität.KostenstelleId,
                    ModifiedAt = e.Kapazität.ModifiedAt,
                    ModifiedById = e.Kapazität.ModifiedById,
                    Quartal = e.Kapazität.Quartal,
                    TeilzeitblockId = target.Id,
                    Year = e.Kapazität.Year,
                    Verteilungen = e.Verteilungen.Select(v =>
                            new Kapazitätsverteilung
                            {
                                Anteil = v.Anteil,
                                CreatedAt = v.Verteilung.CreatedAt,
                                CreatedById = v.Verteilung.CreatedById,
                                ModifiedAt = v.Verteilung.ModifiedAt,
                                ModifiedById = v.Verteilung.ModifiedById,
                                Kommentar = v.Verteilung.Kommentar,
                                KostenträgerId = v.Verteilung.KostenträgerId,
                                ProjektId = v.Verteilung.ProjektId
                            })
                        .ToArray()
                }).ToArray();

            // newKapa was materialized by ToArray before this delete, which removes every row the
            // filter matches, so the replacements are built from the old data.
            kapazitätRepository.Delete(KapazitätenToMerge());
            // The new rows are added to the loaded target as well as being saved.
            target.Kapazitäten.AddRange(newKapa);
            kapazitätRepository.Save(newKapa);
        }

        /// <summary>
        /// The new block is the earliest non-excluded block of the same basis that starts before
        /// the period ends and is not superseded by a later such block by the period start. For
        /// example, for Q3 that window runs from 1 July up to 1 October.
        /// </summary>
        public void ReassignKapazitäten(int personId, IEnumerable<int> excludedTeilzeitblockIds)
        {
            // A share is moved when its block is excluded, when its block begins at or after the
            // end of the share's quarter or year, or when a later same-basis block already began
            // by the start of that period, and stays where it is when no other block takes it.
            // Example: Q2 of a year spans 1 April up to, but not including, 1 July.
            var changes = personRepository.All().WithId(personId)
                .SelectMany(p => p.Teilzeitblöcke
                    .SelectMany(t => t.Kapazitäten
                        .Where(k =>
                            excludedTeilzeitblockIds.Contains(k.TeilzeitblockId) ||
                            t.Beginn >=
                            (!k.Quartal.HasValue || k.Quartal.Value == 4
                                ? new DateTime(k.Year + 1, 1, 1)
                                : new DateTime(k.Year, k.Quartal.Value * 3 + 1, 1)) ||
                            p.Teilzeitblöcke.Any(t2 =>
                                t2.Beginn <=
                                (!k.Quartal.HasValue || k.Quartal == 1
                                    ? new DateTime(k.Year, 1, 1)
                                    : new DateTime(k.Year, (k.Quartal.Value - 1) * 3 + 1, 1)) &&
                                t2.BasisType == t.BasisType &&
                                t2.Beginn > t.Beginn))
                        .Select(k => new
                        {
                            Id = k.Id,
                            OldTeilzeitblockId = k.TeilzeitblockId,
                            NewTeilzeitblockId = p.Teilzeitblöcke
                                .Where(candidate =>
                                    !excludedTeilzeitblockIds.Contains(candidate.Id) &&
                                    candidate.BasisType == k.Teilzeitblock.BasisType &&
                                    candidate.Beginn <
                                    (!k.Quartal.HasValue || k.Quartal == 4
                                        ? new DateTime(k.Year + 1, 1, 1)
                                        : new DateTime(k.Year, k.Quartal.Value * 3 + 1, 1)) &&
                                    !p.Teilzeitblöcke.Any(t2 =>
                                        !excludedTeilzeitblockIds.Contains(t2.Id) &&
                                        t2.BasisType == candidate.BasisType &&
                                        t2.Beginn > candidate.Beginn &&
                                        t2.Beginn <=
                                        (!k.Quartal.HasValue || k.Quartal == 1
                                            ? new DateTime(k.Year, 1, 1)
                                            : new DateTime(k.Year, (k.Quartal.Value - 1) * 3 + 1, 1))))
                                .OrderBy(candidate => candidate.Beginn)
                                .Select(candidate => candidate.Id)
                                .FirstOrDefault()
                        })));

            // FirstOrDefault yields 0 when no candidate exists. Those rows are dropped, together
            // with rows whose new block would equal the old one.
            var filteredChanges = changes.Where(e => e.NewTeilzeitblockId != 0 && e.OldTeilzeitblockId != e.NewTeilzeitblockId).DecompileOnce().AsDbQuery();

            // Rows are matched by id, and the update only touches shares whose person id is this
            // person's.
            kapazitätRepository.UpdateJoin(
                filteredChanges,
                e => new Kostenstellenkapazität {TeilzeitblockId = e.NewTeilzeitblockId},
                e => new Kostenstellenkapazität {Id = e.Id},
                e => e.TeilzeitblockPersonId == personId);
        }

        /// <summary>
        /// Moves every share of the listed blocks to the target and saves them; only the block
        /// reference and the block id change.
        /// </summary>
        public void ReassignKapazitäten(Teilzeitblock target, params int[] sourceTeilzeitblockIds)
        {
            // The Select is deferred, so the query and the reassignment run again on each
            // enumeration: once for AddRange and once for Save.
            var query = kapazitätRepository.All()
                .Where(e => sourceTeilzeitblockIds.Contains(e.TeilzeitblockId))
                .AsEnumerable()
                .Select(e =>
                {
                    // Both the navigation property and the foreign key are set so that they agree.
                    e.Teilzeitblock = target;
                    e.TeilzeitblockId = target.Id;
                    return e;
                });

            target.Kapazitäten.AddRange(query);
            kapazitätRepository.Save(query);
        }

        /// <summary>
        /// Returns the part of the merge window that a block covers, counted in months within the
        /// block's first capacity period of the window's year.
        /// </summary>
        private static Fraction GetMergeFactor(
            Teilzeitblock block, DateTime until, DateTime mergePeriodFrom, DateTime mergePeriodUntil)
        {
            var year = mergePeriodFrom.Year;
            // OrderBy puts a null quarter first, so any yearly share makes the period the whole
            // year; otherwise the lowest quarter is used.
            var kapaQuartal = block.Kapazitäten
                .Where(e => e.Year == year)
                .OrderBy(e => e.Quartal)
                .FirstOrDefault()
                ?.Quartal;

            // Zeitraum, für den der Anteil berechnet werden soll
            var mergePeriodStartingDate = new DateTime(
                year,
                kapaQuartal != null ? ((kapaQuartal.Value - 1) * 3) + 1 : 1,
                1
            );

            // The period ends on the last day of the quarter's final month. For example, Q2 gives
            // month 6 with 30 days, so 30 June.
            var mergePeriodEndDate = new DateTime(
                year,
                kapaQuartal != null ? (kapaQuartal.Value * 3) : 12,
                kapaQuartal != null ? DateTime.DaysInMonth(year, kapaQuartal.Value * 3) : 31
            );


            // Falls der Teilzeitblock vorher begonnen oder danach aufgehört hat
            mergePeriodFrom = mergePeriodFrom < mergePeriodStartingDate ? mergePeriodStartingDate : mergePeriodFrom;
            mergePeriodUntil = mergePeriodUntil > mergePeriodEndDate ? mergePeriodEndDate : mergePeriodUntil;

            // Falls der Teilzeitblock außerhalb des angegebenen Zeitraums anfängt oder aufhört
            var blockFrom = block.Beginn < mergePeriodStartingDate ? mergePeriodStartingDate : block.Beginn;
            // A block end of DateTime.MaxValue is cut to the period end here, so both ranges lie
            // inside the same period.
            until = until > mergePeriodEndDate ? mergePeriodEndDate : until;

            var blockMonths = TimeRange.GetMonths(blockFrom, until);
            var totalMonths = TimeRange.GetMonths(mergePeriodFrom, mergePeriodUntil);

            // The month counts come from TimeRange.GetMonths. A block that spans the whole clipped
            // window gets the same bounds as the window and so yields 1.
            return blockMonths / totalMonths;
        }
    }
}
