/*
 * Turns the distribution records of each allocation kind into bookings of type T. Every method
 * first expands its distribution rows into period rows with GetBuchungen, reading Anteil,
 * Leistung, Betrag and Periode from its output. It then weights targets, spreads each amount over
 * them, and adds opposite postings on the source. Rounding goes through Round, which is passed a
 * running remainder by reference. A missing period always falls back to January 1 of BasisYear.
 */
using Telrovik.BusinessObjects.Base;
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Controlling.Kapazitätssteuerung;
using Telrovik.DataModels.Controlling.Umlage;
using LinqKit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    internal static partial class UmlageCalculator<T> where T: Buchung, new()
    {
        /// <summary>
        /// Moves project Leistung from cost centres to umlage.Ziel. The first GetBuchungen pass
        /// yields Anteil per row, which is summed per Kostenart, Kostenstelle and project. The
        /// second pass, with the umlage's review and default-Kostenart options, turns those shares
        /// into Leistung per period. The result is materialised because it is read twice: once for
        /// the negated rows and once for the per-period totals. Example: in one quarter
        /// Kostenstelle 5 has 100 and Kostenstelle 7 has 50, giving -100 on 5, -50 on 7 and +150 on
        /// Ziel.
        /// </summary>
        public static IEnumerable<T> GetBuchungenForProjektKStUmlage(ProjektKStUmlage umlage, IEnumerable<ProjektKStVerteilung> verteilungen)
        {
            // Shares are summed first per Kostenträger and then across Kostenträger. After that,
            // the final Leistung amounts are summed per period and Kostenstelle.
            var buchungen = verteilungen
                .Select(v => new
                {
                    KostenartId = v.Quelle.Id,
                    KostenstelleId = v.ZielKostenstelle.Id,
                    KostenträgerId = (int?)null,
                    ProjektId = (int?)v.Projekt.Id,
                    Beginn = v.VerbrauchVon,
                    Ende = v.VerbrauchBis,
                    Quartal = v.Quartal,
                })
                .Select(t => new
                {
                    t.KostenartId,
                    t.KostenstelleId,
                    t.KostenträgerId,
                    t.ProjektId,
                    TimeRange = new TimeRange
                    {
                        Beginn = t.Beginn,
                        Ende = t.Ende,
                        Quartal = (int?)t.Quartal,
                    },
                })
                .GetBuchungen(new CostCalculationOptions
                {
                    DefaultQuelle = Quelle,
                })
                .Select(t => new
                {
                    t.Anteil,
                    t.KostenartId,
                    t.KostenstelleId,
                    t.KostenträgerId,
                    t.ProjektId,
                })
                .GroupBy(t => new
                {
                    t.KostenartId,
                    t.KostenstelleId,
                    t.KostenträgerId,
                    t.ProjektId,
                })
                .Select(g => new
                {
                    Anteil = g.Sum(t => t.Anteil),
                    g.Key.KostenartId,
                    g.Key.KostenstelleId,
                    g.Key.KostenträgerId,
                    g.Key.ProjektId,
                })
                .GroupBy(t => new
                {
                    t.KostenartId,
                    t.KostenstelleId,
                    t.ProjektId,
                })
                .Select(g => new
                {
                    Anteil = g.Sum(t => t.Anteil),
                    g.Key.KostenartId,
                    g.Key.KostenstelleId,
                    g.Key.ProjektId,
                })
                .GetBuchungen(new CostCalculationOptions
                {
                    ReviewOnly = umlage.SELBST_Review == SELBST_Review.Ja,
                    UseDefaultKostenart = umlage.UmlagenkostenartAnpassung == UmlagenkostenartAnpassung.KostenartFürLeistung,
                    DefaultQuelle = Quelle,
                })
                .GroupBy(t => new
                {
                    t.Periode,
                    t.KostenstelleId,
                    t.ProjektId,
                })
                .Select(g => new
                {
                    g.Key.KostenstelleId,
                    g.Key.Periode,
                    Betrag = g.Sum(t => t.Leistung),
                })
                .ToList();

            // First come the negated rows per Kostenstelle and period. Then the positive rows per
            // period on umlage.Ziel follow, and each period nets to zero.
            return buchungen
                .Select(x => new T
                {
                    Betrag = -x.Betrag,
                    KostenartId = umlage.Umlagenkostenart.Id,
                    KostenstelleId = x.KostenstelleId,
                    ProjektId = umlage.Quelle.Id,
                    Periode = x.Periode ?? new DateTime((int)umlage.BasisYear, 1, 1),
                    Text = "Umlage: " + umlage.Name,
                    Quelle = Quelle,
                }.WithIsEntireYear(x.Periode == null))
                .Concat(buchungen
                    .GroupBy(e => e.Periode)
                    .Select(x => new T
                    {
                        Betrag = x.Sum(g => g.Betrag),
                        KostenartId = umlage.Umlagenkostenart.Id,
                        ProjektId = umlage.Quelle.Id,
                        KostenstelleId = umlage.Ziel.Id,
                        Periode = x.Key ?? new DateTime((int)umlage.BasisYear, 1, 1),
                        Text = string.Format("Umlage: {0} von {1}", umlage.Name, umlage.Quelle),
                        Quelle = Quelle,
                    }.WithIsEntireYear(x.Key == null)));
        }

        /// <summary>
        /// Moves amounts from project umlage.Quelle to target projects. Each target share is its
        /// percent of the distribution's Anteil, so 50 percent of an Anteil of 40 gives 20, and
        /// shares of one project from several distributions add up. Every expanded source row then
        /// yields one row per target plus one opposite row on the source project.
        /// </summary>
        public static IEnumerable<T> GetBuchungenForProjektProjektUmlage(ProjektProjektUmlage umlage, IEnumerable<ProjektProjektVerteilung> verteilungen)
        {
            // This is never assigned in the code shown, so the fallback month is always January.
            int? month = null;

            // Distributions without target projects are skipped, and the GroupBy before
            // ToDictionary keeps the keys unique.
            IDictionary<int, decimal> targets = verteilungen
                .Where(v => v.ZielProjektAnteile.Any())
                .SelectMany(v => v.ZielProjektAnteile
                    .Select(a => new
                    {
                        ProjektId = a.Projekt.Id,
                        Anteil = decimal.Round(a.Anteil / 100M * v.Anteil, 2),
                    }))
                .GroupBy(a => a.ProjektId)
                .ToDictionary(
                    g => g.Key,
                    g => g.Sum(a => a.Anteil));

            // When the shares are not meant to total 100, they are rescaled to percentages of
            // their own sum, rounded to 4 places. Example: 30 and 10 become 75 and 25. If targets
            // is empty, no division runs.
            if (umlage.Anteil100 != Anteil100.Ja)
            {
                // targets.Values.Sum() inside the lambda still reads the old dictionary, because
                // the variable is reassigned only after ToDictionary has finished.
                targets = targets.ToDictionary(
                    a => a.Key,
                    a => decimal.Round(a.Value / targets.Values.Sum() * 100, 4));
            }

            // Dividing by this total below turns each target into a fraction. Example: 75 / 100
            // gives 0.75 of each Betrag. An empty target set gives zero here, but then no target
            // row is built.
            var anteilTotal = targets.Values.Sum();

            // The distribution's own project is dropped by the last Select; every source row is
            // booked against umlage.Quelle below, and rows are not merged.
            var data = verteilungen
                .Select(v => new
                {
                    KostenartId = v.Quelle.Id,
                    KostenstelleId = v.ZielKostenstelle.Id,
                    KostenträgerId = (int?)null,
                    ProjektId = v.Projekt.Id,
                    Beginn = v.VerbrauchVon,
                    Ende = v.VerbrauchBis,
                    Quartal = v.Quartal,
                })
                .Select(t => new
                {
                    t.KostenartId,
                    t.KostenstelleId,
                    t.KostenträgerId,
                    t.ProjektId,
                    TimeRange = new TimeRange
                    {
                        Beginn = t.Beginn,
                        Ende = t.Ende,
                        Quartal = (int?)t.Quartal,
                    },
                })
                .GetBuchungen(new CostCalculationOptions
                {
                    DefaultQuelle = Quelle,
                })
                .Select(d => new
                {
                    d.KostenartId,
                    d.KostenstelleId,
                    d.KostenträgerId,
                    d.Periode,
                    d.Betrag,
                });

            // When allocation is not per quarter, the period is cleared. Every amount then falls
            // on the 1st of January of the base year and is marked as entire-year.
            if (umlage.UmlageProQuartal == UmlageProQuartal.Nein)
            {
                // The cast to DateTime? and the unchanged property order keep this anonymous type
                // identical to the element type of data; that is what lets the result be assigned
                // back to it.
                data = data.Select(d =>
                    new
                    {
                        d.KostenartId,
                        d.KostenstelleId,
                        d.KostenträgerId,
                        Periode = (DateTime?)null,
                        d.Betrag,
                    });
            }

            // Example: targets {A: 75, B: 25}, an anteilTotal of 100 and a source Betrag of 200
            // give 150 on A and 50 on B before rounding, plus -200 on umlage.Quelle, all in the
            // same period.
            return data
                .SelectMany(b =>
                {
                    // The ids are copied once per source row and shared by all of that row's
                    // target rows and its opposite row.
                    var kostenartId = b.KostenartId;
                    var kostenstelleId = b.KostenstelleId;
                    var kostenträgerId = b.KostenträgerId;
                    // Carries the rounding remainder between target postings of this one source
                    // amount. It starts at zero for each source row, so remainders never cross
                    // into another amount or period.
                    var abberation = 0M;
                    // month is always null here, so the fallback period is always January 1 of
                    // BasisYear.
                    var periode = b.Periode ?? new DateTime((int)umlage.BasisYear, month ?? 1, 1);

                    // The text shows each target's fraction of anteilTotal as a percent with two
                    // decimals, so 0.75 appears as 75 percent.
                    return targets
                        .Select(v => new T
                        {
                            Betrag = Round(v.Value / anteilTotal * b.Betrag, ref abberation),
                            ProjektId = v.Key,
                            KostenartId = kostenartId,
                            KostenstelleId = kostenstelleId,
                            KostenträgerId = kostenträgerId,
                            Periode = periode,
                            Text = string.Format("Umlage: {0} ({1:P2} von {2})", umlage.Name, v.Value / anteilTotal, umlage.Quelle),
                            Quelle = Quelle,
                        }.WithIsEntireYear(b.Periode == null))
                        .Concat(new[]
                        {
                            new T
                            {
                                // Each source amount gets one counter-posting on the source
                                // project. Its sign is opposite to the sum of the target rows.
                                Betrag = -b.Betrag,
                                KostenartId = kostenartId,
                                KostenstelleId = kostenstelleId,
                                KostenträgerId = kostenträgerId,
                                ProjektId = umlage.Quelle.Id,
                                Periode = periode,
                                Text = "Umlage: " + umlage.Name,
                                Quelle = Quelle,
                            }.WithIsEntireYear(b.Periode == null),
                        });
                });
        }

        /// <summary>
        /// Spreads cost-centre amounts onto other cost centres using the Umlagenkostenart. Weights
        /// come from the amount the distributions allocated to each Kostenstelle. Amounts are
        /// spread per Kostenträger and period, and every expanded row gets its own opposite posting
        /// on umlage.Quelle. Example: weights {10: 300, 20: 100} and a group sum of 80 give 60 on
        /// 10 and 20 on 20, against -80 on the source.
        /// </summary>
        public static IEnumerable<T> GetBuchungenForKStKStUmlage(KStKStUmlage umlage, IEnumerable<KStKStVerteilung> verteilungen)
        {
            // These ids act only on the weights after they are built; they do not affect the
            // amounts being spread.
            var ausgeschlosseneKostenstelleIds = umlage.AusgeschlosseneZielKostenstellen.Select(ks => ks.Id).ToArray();

            // Materialised because it is read twice, once for the weights and once for the amounts
            // to spread.
            var verteilteBuchungen = verteilungen
                .Select(v => new
                {
                    KostenartId = v.Quelle.Id,
                    KostenstelleVonId = v.Kostenstelle.Id,
                    KostenstelleNachId = v.ZielKostenstelle.Id,
                    KostenträgerId = v.Kostenträger == null ? (int?)null : v.Kostenträger.Id,
                    Beginn = v.VerbrauchVon,
                    Ende = v.VerbrauchBis,
                    Quartal = v.Quartal,
                })
                .Select(t => new
                {
                    t.KostenartId,
                    t.KostenstelleVonId,
                    t.KostenstelleNachId,
                    t.KostenträgerId,
                    TimeRange = new TimeRange
                    {
                        Beginn = t.Beginn,
                        Ende = t.Ende,
                        Quartal = (int?)t.Quartal,
                    },
                })
                .GetBuchungen(new CostCalculationOptions
                {
                    DefaultQuelle = Quelle,
                })
                .Select(t => new
                {
                    t.KostenstelleId,
                    t.KostenträgerId,
                    t.Periode,
                    t.Betrag,
                })
                .ToList();

            // Each target's weight is the amount allocated to that Kostenstelle by the
            // distributions.
            IDictionary<int, decimal> targets = verteilteBuchungen
                .GroupBy(t => t.KostenstelleId)
                .ToDictionary(
                    g => g.Key, // KostenstelleId
                    g => g.Sum(t => t.Betrag));

            // Excluded cost centres are removed after the weights are built. The remaining weights
            // are then spread over the full amount, including the part that pointed at excluded
            // centres.
            foreach (var kostenstelleId in ausgeschlosseneKostenstelleIds)
            {
                targets.Remove(kostenstelleId);
            }

            // If every target is excluded, this is zero, but no division runs because targets is
            // empty. The counter-postings below are still produced.
            var total = targets.Values.Sum();

            // Only Kostenträger, period and amount are kept, so rows that differ only in
            // Kostenstelle fall into one group below.
            var buchungen = verteilteBuchungen
                .Select(t => new
                {
                    t.KostenträgerId,
                    t.Periode,
                    t.Betrag,
                })
                .ToList();

            // Target rows are built per group, but opposite rows are built per row; a group of
            // three rows therefore yields three opposite rows.
            return buchungen
                .GroupBy(b => new
                {
                    b.KostenträgerId,
                    b.Periode,
                })
                .SelectMany(g =>
                {
                    decimal abberation;
                    var periode = g.Key.Periode ?? new DateTime((int)umlage.BasisYear, 1, 1);

                    // The remainder is reset for each (Kostenträger, Periode) group. The group's
                    // amount is then spread over all targets and the rounded parts add back to
                    // that group's sum.
                    abberation = 0M;
                    // The weights v.Value / total are the same for every group, so all
                    // Kostenträger and periods are split in the same ratio; g.Sum is evaluated
                    // again for each target.
                    return targets
                        .Select(v => new T
                        {
                            Betrag = Round(v.Value / total * g.Sum(b => b.Betrag), ref abberation),
                            KostenartId = umlage.Umlagenkostenart.Id,
                            KostenstelleId = v.Key,
                            KostenträgerId = g.Key.KostenträgerId,
                            Periode = periode,
                            Text = string.Format("Umlage: {0} ({1:P2} von {2})", umlage.Name, v.Value / total, umlage.Quelle),
                            Quelle = Quelle,
                        }.WithIsEntireYear(g.Key.Periode == null));
                })
                .Concat(buchungen
                    .Select(b => new T
                    {
                        Betrag = -b.Betrag,
                        KostenartId = umlage.Umlagenkostenart.Id,
                        KostenstelleId = umlage.Quelle.Id,
                        KostenträgerId = b.KostenträgerId,
                        Periode = b.Periode ?? new DateTime((int)umlage.BasisYear, 1, 1),
                        Text = "Umlage: " + umlage.Name,
                        Quelle = Quelle,
                    }.WithIsEntireYear(b.Periode == null)));
        }

        /// <summary>
        /// Works like GetBuchungenForKStKStUmlage, but the weights are built anew for each period
        /// and Kostenträger from that group's rows. Target cost centres can be excluded by id and
        /// by KostenstelleTyp. Example: a group with Kostenstelle 3 at 60, 4 at 20 and excluded 5
        /// at 20 has Total 100 and total 80, so 3 gets 75, 4 gets 25 and the source gets -100.
        /// </summary>
        public static IEnumerable<T> GetBuchungenForKStKStPlusKTrUmlage(KStKStUmlage umlage, IEnumerable<KStKStVerteilung> verteilungen)
        {
            // The consumption window is clamped to the base year. A start before January 1 is
            // moved up to it, and an open end becomes December 31.
            var minDate = new DateTime((int)umlage.BasisYear, 1, 1);
            // Only a missing VerbrauchBis is replaced by this date; an end date that is set passes
            // through unchanged.
            var maxDate = new DateTime((int)umlage.BasisYear, 12, 31);
            var ausgeschlosseneKostenstelleIds = umlage.AusgeschlosseneZielKostenstellen.Select(ks => ks.Id).ToArray();
            // Types are matched against KostenstelleNach.KostenstelleTypId, so every expanded row
            // must carry its target Kostenstelle object.
            var ausgeschlosseneKostenstelleTypIds = umlage.AusgeschlosseneKostenstelleTypen.Select(ks => ks.Id).ToArray();

            return verteilungen
                .Select(v => new
                {
                    KostenartId = v.Quelle.Id,
                    KostenstelleVonId = v.Kostenstelle.Id,
                    KostenstelleNachId = v.ZielKostenstelle.Id,
                    KostenträgerId = v.Kostenträger == null ? (int?)null : v.Kostenträger.Id,
                    Beginn = v.VerbrauchVon < minDate ? minDate : v.VerbrauchVon,
                    Ende = v.VerbrauchBis ?? maxDate,
                    Quartal = v.Quartal,
                })
                .Select(t => new
                {
                    t.KostenartId,
                    t.KostenstelleVonId,
                    t.KostenstelleNachId,
                    t.KostenträgerId,
                    TimeRange = new TimeRange
                    {
                        Beginn = t.Beginn,
                        Ende = t.Ende,
                        Quartal = (int?)t.Quartal,
                    },
                })
                .GetBuchungen(new CostCalculationOptions
                {
                    DefaultQuelle = Quelle,
                })
                .Select(t => new
                {
                    t.KostenstelleNachId,
                    t.KostenstelleNach,
                    t.KostenträgerId,
                    t.Periode,
                    t.Betrag,
                })
                .GroupBy(t => new
                {
                    t.Periode,
                    t.KostenträgerId,
                })
                .Select(g => new
                {
                    g.Key.Periode,
                    g.Key.KostenträgerId,
                    Targets = g
                        .Where(t => !ausgeschlosseneKostenstelleIds.Contains(t.KostenstelleNachId))
                        .Where(t => !ausgeschlosseneKostenstelleTypIds.Contains(t.KostenstelleNach.KostenstelleTypId))
                        .GroupBy(t => t.KostenstelleNachId)
                        .Select(gg => new
                        {
                            Anteil = gg.Sum(t => t.Betrag),
                            gg.Key, // KostenstelleId
                        })
                        .ToDictionary(
                            t => t.Key, // KostenstelleId
                            t => t.Anteil),
                    Total = g.Sum(t => t.Betrag),
                })
                .SelectMany(g =>
                {
                    var targets = g.Targets;
                    // If every target was excluded, the dictionary is empty and total is zero. No
                    // target row is built, so nothing divides by it, and only the opposite row
                    // remains.
                    var total = targets.Values.Sum();
                    var periode = g.Periode ?? new DateTime((int)umlage.BasisYear, 1, 1);
                    // The remainder is reset for each period and Kostenträger group.
                    var abberation = 0M;

                    // The ids and types excluded below only shrink the target set. The
                    // counter-posting still uses the unfiltered Total. The remaining targets are
                    // weighted against their own sum, so the full Total is spread over them.
                    var aufAndereKostenstellenUmgeleg = targets
                        .Select(v => new T
                        {
                            Betrag = Round(v.Value / total * g.Total, ref abberation),
                            KostenartId = umlage.Umlagenkostenart.Id,
                            KostenstelleId = v.Key,
                            KostenträgerId = g.KostenträgerId,
                            Periode = periode,
                            Text = string.Format("Umlage: {0} ({1:P2} von {2})", umlage.Name, v.Value / total, umlage.Quelle),
                            Quelle = Quelle,
                        }.WithIsEntireYear(g.Periode == null));

                    // The opposite row books on umlage.Quelle with the group's Kostenträger,
                    // period and the Umlagenkostenart.
                    var wegUmgelegt = new[]
                    {
                        new T
                        {
                            // This uses the group Total from before the exclusions, so it also
                            // counters amounts that were dropped from Targets.
                            Betrag = -g.Total,
                            KostenartId = umlage.Umlagenkostenart.Id,
                            KostenstelleId = umlage.Quelle.Id,
                            KostenträgerId = g.KostenträgerId,
                            Periode = periode,
                            Text = "Umlage: " + umlage.Name,
                            Quelle = Quelle,
                        }.WithIsEntireYear(g.Periode == null),
                    };

                    // For each group the target rows come first, followed by its single opposite
                    // row.
                    return aufAndereKostenstellenUmgeleg.Concat(wegUmgelegt);
                });
        }

        /// <summary>
        /// Spreads each distribution's Betrag evenly over the twelve months of BasisYear and splits
        /// each month by the monthly target values. Example: a Betrag of 1200 gives 100 per month.
        /// A month with targets of 30 and 10 splits that into 75 and 25, and the month gets -100 on
        /// the source. No row is flagged as entire-year, since every row has a month.
        /// </summary>
        public static IEnumerable<T> GetBuchungenForVariableKStKStUmlage(VariableKStKStUmlage umlage, IEnumerable<VariableKStKStVerteilung> verteilungen)
        {
            // Each item pairs a Kostenstelle with a month and a value; those are the roles of
            // Item1, Item2 and Item3 in the code below. Only the items whose month matches a slice
            // are used for that slice.
            var targets = umlage.OutputVariableKStKStVerteilung.MonthlyTargetValues.ToArray();
            // Used only for the percentage in the text. The text therefore shows a share of the
            // whole year, while the amount uses the month's share.
            var total = umlage.OutputVariableKStKStVerteilung.Total;

            // The null Periode of the first Select is replaced by the twelve month dates in
            // SelectMany. The slices are materialised because they are read twice.
            var buchungen = verteilungen
                .Select(v => new
                {
                    v.KostenträgerId,
                    Periode = (DateTime?)null,
                    v.Betrag,
                })
                .SelectMany(e => Enumerable.Range(1, 12).Select(month => new
                {
                    e.KostenträgerId,
                    Periode = (DateTime?)new DateTime((int)umlage.BasisYear, month, 1),
                    Betrag = e.Betrag / 12M,
                }))
                .ToList();

            // b.Periode.Value in the opposite rows cannot fail, because every slice was given a
            // month date above.
            return buchungen
                .SelectMany(b =>
                {
                    // Each monthly slice gets its own remainder. The rounding of one month
                    // therefore never shifts value into another month.
                    var abberation = 0M;
                    // Only targets whose Item2 equals the first day of the slice's month match.
                    var monatsTargets = targets.Where(t => t.Item2 == b.Periode);
                    // If no target exists for a month, no target row is built for it. The slice's
                    // counter-posting below is still emitted.
                    var totalMonth = monatsTargets.Sum(t => t.Item3);

                    // Periode comes from the target, which equals the slice's period because of
                    // the filter above.
                    return monatsTargets
                        .Select(t => new T
                        {
                            Betrag = Round(t.Item3 / totalMonth * b.Betrag, ref abberation),
                            KostenartId = umlage.Umlagenkostenart.Id,
                            KostenstelleId = t.Item1,
                            KostenträgerId = b.KostenträgerId,
                            Periode = t.Item2,
                            Text = string.Format("Umlage: {0} ({1:P2} von {2})", umlage.Name, t.Item3 / total, umlage.Quelle),
                            Quelle = Quelle,
                        });
                })
                .Concat(buchungen
                    .Select(b => new T
                    {
                        Betrag = -b.Betrag,
                        KostenartId = umlage.Umlagenkostenart.Id,
                        KostenstelleId = umlage.Quelle.Id,
                        KostenträgerId = b.KostenträgerId,
                        Periode = b.Periode.Value,
                        Text = "Umlage: " + umlage.Name,
                        Quelle = Quelle,
                    }));
        }

        /// <summary>
        /// Moves cost-centre amounts onto cost objects. Per Kostenart and period, each
        /// Kostenträger's share is booked negative on umlage.Ziel, and the full group total is
        /// booked positive on umlage.Quelle without a Kostenträger. The source rows keep their
        /// Kostenart instead of the Umlagenkostenart. Example: Kostenträger 1 at 40 and 2 at 60
        /// give -40 and -60 on Ziel and +100 on Quelle.
        /// </summary>
        public static IEnumerable<T> GetBuchungenForKStKTrUmlage(KStKTrUmlage umlage, IEnumerable<KStKStVerteilung> verteilungen)
        {
            var minDate = new DateTime((int)umlage.BasisYear, 1, 1);
            var maxDate = new DateTime((int)umlage.BasisYear, 12, 31);
            var ausgeschlosseneKostenstelleIds = umlage.AusgeschlosseneZielKostenstellen.Select(ks => ks.Id).ToArray();

            // Every row needs a Kostenträger: the targets below are keyed by KostenträgerId in a
            // dictionary, which rejects a null key, and the exclusion filter reads v.Key.Value.
            return verteilungen
                .Select(v => new
                {
                    KostenartId = v.Quelle.Id,
                    KostenstelleVonId = v.Kostenstelle.Id,
                    KostenstelleNachId = v.ZielKostenstelle.Id,
                    KostenträgerId = v.Kostenträger == null ? (int?)null : v.Kostenträger.Id,
                    Beginn = v.VerbrauchVon < minDate ? minDate : v.VerbrauchVon,
                    Ende = v.VerbrauchBis ?? maxDate,
                    Quartal = v.Quartal,
                })
                .Select(t => new
                {
                    t.KostenartId,
                    t.KostenstelleVonId,
                    t.KostenstelleNachId,
                    t.KostenträgerId,
                    TimeRange = new TimeRange
                    {
                        Beginn = t.Beginn,
                        Ende = t.Ende,
                        Quartal = (int?)t.Quartal,
                    },
                })
                .GetBuchungen(new CostCalculationOptions
                {
                    DefaultQuelle = Quelle,
                })
                .Select(t => new
                {
                    t.KostenartId,
                    t.KostenstelleId,
                    t.KostenträgerId,
                    t.Periode,
                    t.Betrag,
                })
                .GroupBy(t => new
                {
                    t.KostenartId,
                    t.Periode,
                })
                .Select(g => new
                {
                    g.Key.Periode,
                    g.Key.KostenartId,
                    Targets = g.GroupBy(t => t.KostenträgerId)
                        .Select(gg => new
                        {
                            Anteil = gg.Sum(t => t.Betrag),
                            gg.Key, // KostenträgerId
                        })
                        .ToDictionary(
                            t => t.Key, // KostenträgerId
                            t => t.Anteil),
                    Total = g.Sum(t => t.Betrag),
                })
                .SelectMany(g =>
                {
                    var targets = g.Targets;
                    // total and g.Total are the same value, so v.Value / total * g.Total gives
                    // back each target's own amount before rounding.
                    var total = g.Total;
                    var periode = g.Periode ?? new DateTime((int)umlage.BasisYear, 1, 1);

                    decimal abberation;

                    abberation = 0M;
                    // Excluded keys drop out before rounding, so their share is not handed on to
                    // the remaining rows.
                    var aufAndereKostenstellenUmgeleg =
                        targets
                        .Where(v => !ausgeschlosseneKostenstelleIds.Contains(v.Key.Value))
                        .Select(v => new T
                        {
                            Betrag = -Round(v.Value / total * g.Total, ref abberation),
                            KostenartId = g.KostenartId,
                            KostenstelleId = umlage.Ziel.Id,
                            KostenträgerId = v.Key,
                            Periode = periode,
                            Text = string.Format("Umlage: {0} ({1:P2} von {2})", umlage.Name, v.Value / total, umlage.Ziel),
                            Quelle = Quelle,
                        }.WithIsEntireYear(g.Periode == null));

                    var wegUmgelegt = new[]
                    {
                        new T
                        {
                            // This row is positive, and it is the full group total before any
                            // Kostenträger is excluded. When targets are skipped by the filter
                            // above, the group no longer nets to zero.
                            Betrag = total,
                            KostenartId = g.KostenartId,
                            KostenstelleId = umlage.Quelle.Id,
                            KostenträgerId = new int?(),
                            Periode = periode,
                            Text = "Umlage: " + umlage.Name,
                            Quelle = Quelle,
                        }.WithIsEntireYear(g.Periode == null),
                    };

                    return aufAndereKostenstellenUmgeleg.Concat(wegUmgelegt);
                });
        }

        /// <summary>
        /// Moves amounts between cost objects. Weights are the amounts per Kostenträger over all
        /// rows and periods, and each Kostenart, Kostenstelle and period group is split by those
        /// same weights. The opposite row keeps the group's Kostenart and Kostenstelle and books on
        /// Kostenträger umlage.Quelle. Example: weights {7: 300, 8: 100} and a group Betrag of 40
        /// give 30 on 7 and 10 on 8 against -40.
        /// </summary>
        public static IEnumerable<T> GetBuchungenForKTrKTrUmlage(KTrKTrUmlage umlage, IEnumerable<KTrKTrVerteilung> verteilungen)
        {
            var verteilteBuchungen = verteilungen
                .Select(v => new
                {
                    KostenartId = v.Quelle.Id,
                    KostenstelleId = v.Kostenstelle.Id,
                    KostenträgerVonId = v.Kostenträger.Id,
                    KostenträgerNachId = v.ZielKostenträger.Id,
                    Beginn = v.VerbrauchVon,
                    Ende = v.VerbrauchBis,
                    Quartal = v.Quartal,
                })
                .Select(t => new
                {
                    t.KostenartId,
                    t.KostenstelleId,
                    t.KostenträgerVonId,
                    t.KostenträgerNachId,
                    TimeRange = new TimeRange
                    {
                        Beginn = t.Beginn,
                        Ende = t.Ende,
                        Quartal = (int?)t.Quartal,
                    },
                })
                .GetBuchungen(new CostCalculationOptions
                {
                    DefaultQuelle = Quelle,
                })
                .Select(t => new
                {
                    t.KostenartId,
                    t.KostenstelleId,
                    t.KostenträgerId,
                    t.Periode,
                    t.Betrag,
                })
                .ToList();

            // Rows without a Kostenträger carry no weight. The counter-postings below also leave
            // them out through the same filter.
            IDictionary<int, decimal> targets = verteilteBuchungen
                .Where(t => t.KostenträgerId != null)
                .GroupBy(t => t.KostenträgerId.Value)
                .ToDictionary(
                    g => g.Key, // KostenträgerId
                    g => g.Sum(t => t.Betrag));

            // If no row has a Kostenträger, targets is empty and total is zero. No target row is
            // built, but each group still gets an opposite row of zero.
            var total = targets.Values.Sum();

            // Materialised because it is read twice. The group Betrag counts only rows with a
            // Kostenträger, which matches what the weights cover.
            var buchungen = verteilteBuchungen
                .GroupBy(t => new
                {
                    t.KostenartId,
                    t.KostenstelleId,
                    t.Periode,
                })
                .Select(g => new
                {
                    g.Key.KostenartId,
                    g.Key.KostenstelleId,
                    g.Key.Periode,
                    Betrag = g.Where(t => t.KostenträgerId != null).Sum(t => t.Betrag),
                })
                .ToList();

            return buchungen
                .SelectMany(b =>
                {
                    // A missing period books on January 1 of BasisYear on both sides and is
                    // flagged entire-year.
                    var periode = b.Periode ?? new DateTime((int)umlage.BasisYear, 1, 1);

                    decimal abberation;

                    // Reset per group, so remainders stay within one Kostenart, Kostenstelle and
                    // period.
                    abberation = 0M;
                    return targets
                        .Select(v => new T
                        {
                            Betrag = Round(v.Value / total * b.Betrag, ref abberation),
                            KostenartId = b.KostenartId,
                            KostenstelleId = b.KostenstelleId,
                            KostenträgerId = v.Key,
                            Periode = periode,
                            Text = string.Format("Umlage: {0} ({1:P2} von {2})", umlage.Name, v.Value / total, umlage.Quelle),
                            Quelle = Quelle,
                        }.WithIsEntireYear(b.Periode == null));
                })
                .Concat(buchungen
                    .Select(b => new T
                    {
                        Betrag = -b.Betrag,
                        KostenartId = b.KostenartId,
                        KostenstelleId = b.KostenstelleId,
                        KostenträgerId = umlage.Quelle.Id,
                        Periode = b.Periode ?? new DateTime((int)umlage.BasisYear, 1, 1),
                        Text = "Umlage: " + umlage.Name,
                        Quelle = Quelle,
                    }.WithIsEntireYear(b.Periode == null)));
        }

        /// <summary>
        /// Books a negative share of umlage.Betrag per Kostenart, Kostenstelle and project, derived
        /// from the employees in AusgeschlosseneQuellMitarbeiter. For each employee, the first
        /// non-Farm salary Kostenstelle that is not excluded supplies the Kostenart and
        /// Kostenstelle. Every target in umlage.Ziel with a positive Anteil contributes that
        /// Anteil, scaled by employment percent, over the whole base year. Only this negative side
        /// is built; no opposite row is returned.
        /// </summary>
        public static IEnumerable<T> GetBuchungenForGehaltsumlage(Gehaltsumlage umlage)
        {
            // Excluded source cost centres only affect which salary Kostenstelle is picked per
            // employee; they are skipped by the FirstOrDefault on the salary rows.
            var ausgeschlosseneKostenstelleIds = umlage.AusgeschlosseneQuellKostenstellen.Select(kst => kst.Id).ToArray();
            var minDate = new DateTime((int)umlage.BasisYear, 1, 1);
            var maxDate = new DateTime((int)umlage.BasisYear, 12, 31);
            // Targets are dropped when their cost centre's KostenträgerId is excluded. An employee
            // without a relevant interval has ga null as well, so the filter on ga also keeps r
            // from being null when its employment percent is read.
            var ausgeschlosseneKostenträgerIds = umlage.AusgeschlosseneQuellKostenträger.Select(kst => kst.Id).ToArray();
            // Projects are excluded only after GetBuchungen, through ProjektId.Value, so every
            // target needs a project. The rows are summed per Kostenträger and then across
            // Kostenträger. Example: an Anteil of 40 at 50 percent employment gives 20; rows of 20
            // and 10 on one project then merge into 30.
            var ausgeschlosseneProjektIds = umlage.AusgeschlosseneQuellProjekte.Select(p => p.Id).ToArray();
            // Every excluded source employee's relevant interval in the base year yields one
            // salary cost centre and the first employment record. Employment percent then scales
            // each target share.
            var anteile = umlage.AusgeschlosseneQuellMitarbeiter
                .Select(m => m.EmployementRelevantTimeIntervals(new DateTime((int)umlage.BasisYear, 1, 1), new DateTime((int)umlage.BasisYear, 12, 31)))
                .Select(t => new
                {
                    ga = t.Select(r => r.GetRelevantGehalt(umlage.Quelle))
                         .Where(ga => ga.Kostenstelle.Farm == Farm.Nein)
                         .Select(ga => new
                         {
                             ga.KostenstelleId,
                             ga.Kostenstelle.KostenartId,
                         })
                         .FirstOrDefault(ga => !ausgeschlosseneKostenstelleIds.Contains(ga.KostenstelleId)),
                    r = t.Select(r => new EmployementWithTimeRange
                        {
                            Employement = r.Employement,
                            TimeRange = r.TimeRange,
                        })
                        .FirstOrDefault(),
                })
                .Where(t => t.ga != null)
                .Select(t => new
                {
                    t.r,
                    t.ga,
                    Targets = umlage.Ziel
                        .Where(v => v.Anteil > 0 && !ausgeschlosseneKostenträgerIds.Contains(v.Kostenstelle.KostenträgerId))
                        .Select(v => new
                        {
                            KostenartId = t.ga.KostenartId,
                            KostenstelleId = t.ga.KostenstelleId,
                            KostenträgerId = (int?)v.Kostenstelle.KostenträgerId,
                            ProjektId = v.ProjektId,
                            Beginn = minDate,
                            Ende = maxDate,
                            Quartal = (int?)null,
                            Anteil = v.Anteil * t.r.Employement.Percent / 100M,
                        }),
                })
                .SelectMany(t => t.Targets)
                .Select(t => new
                {
                    t.KostenartId,
                    t.KostenstelleId,
                    t.KostenträgerId,
                    t.ProjektId,
                    TimeRange = new TimeRange
                    {
                        Beginn = t.Beginn,
                        Ende = t.Ende,
                        Quartal = (int?)t.Quartal,
                    },
                    AnteilNachMonat = t.Anteil,
                })
                .GetBuchungen(new CostCalculationOptions
                {
                    DefaultQuelle = Quelle,
                })
                .Select(t => new
                {
                    t.KostenartId,
                    t.KostenstelleId,
                    t.KostenträgerId,
                    t.ProjektId,
                    t.Anteil,
                })
                .Where(t => !ausgeschlosseneProjektIds.Contains(t.ProjektId.Value))
                .GroupBy(t => new
                {
                    t.KostenartId,
                    t.KostenstelleId,
                    t.KostenträgerId,
                    t.ProjektId,
                })
                .Select(g => new
                {
                    Anteil = g.Sum(t => t.Anteil),
                    g.Key.KostenartId,
                    g.Key.KostenstelleId,
                    g.Key.KostenträgerId,
                    g.Key.ProjektId,
                })
                .GroupBy(t => new
                {
                    t.KostenartId,
                    t.KostenstelleId,
                    t.ProjektId,
                })
                .Select(g => new
                {
                    Anteil = g.Sum(t => t.Anteil),
                    g.Key.KostenartId,
                    g.Key.KostenstelleId,
                    g.Key.ProjektId,
                })
                .ToList();
            // This is the sum of all remaining shares after excluded projects are dropped. Each
            // share is divided by it, so the shares add up to 1. Example: shares of 30 and 10 give
            // 0.75 and 0.25 of umlage.Betrag. If nothing is left, the list is empty and no
            // division happens.
            var anteilTotal = anteile.Sum(t => t.Anteil);

            // Example: remaining shares of 30 and 10 with a Betrag of 1000 give -750 and -250. All
            // rows share KostenträgerId -1 and January 1 of BasisYear, and none is flagged
            // entire-year.
            return anteile
                .Select(t =>
                {
                    // The remainder starts at zero for every row, so no rounding difference is
                    // passed from one row to the next.
                    var abberation = 0M;

                    // The share is taken of umlage.Betrag itself, not of any amount read from
                    // distributions.
                    return new T
                    {
                        Betrag = -Round(umlage.Betrag * t.Anteil / anteilTotal, ref abberation),
                        KostenartId = umlage.Umlagenkostenart.Id,
                        KostenstelleId = t.KostenstelleId,
                        KostenträgerId = -1,
                        ProjektId = t.ProjektId,
                        Periode = new DateTime((int)umlage.BasisYear, 1, 1),
                        Text = "Umlage: " + umlage.Name,
                        Quelle = Quelle,
                    };
                })
                .ToList();
        }
    }
}
