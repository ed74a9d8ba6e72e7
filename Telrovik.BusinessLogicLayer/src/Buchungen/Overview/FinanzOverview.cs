/*
 * Computes controlling column values for a finance overview from a queryable set of bookings.
 * GetSums first yields two fixed totals, one for the jahresergebnisId group and one for the
 * kassenbestandId group. It then yields one value per cost type and finance position assignment.
 * GetDictionary aggregates the non-neutral bookings per cost type into net, Haben and Soll sums,
 * and TryGetSum picks the figure an assignment asks for, flips its sign on request and rounds it.
 * Because GetSums is an iterator, none of its queries run until the caller enumerates the result.
 */
namespace Telrovik.BusinessLogicLayer.Buchungen.Overview
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Telrovik.BusinessObjects.Controlling;
    using Telrovik.DataModels.Business;
    using Telrovik.DataModels.Controlling;
    using Telrovik.DataModels.Controlling.Bilanz;
    using Telrovik.DataModels.Controlling.Finanzcontrolling;
    using Telrovik.BusinessLogicLayer.Helpers;

    internal class FinanzOverview : DefaultOverview
    {
        private readonly int jahresergebnisId;
        private readonly int kassenbestandId;
        /// <summary>
        /// Booking query read only for the kassenbestand total, so that total does not come from
        /// the buchungen passed to GetSums.
        /// </summary>
        private readonly IQueryable<Buchung> nonCacheBase;

        /// <summary>
        /// Passes the month range to the base class together with a selector on KostenartId.
        /// </summary>
        public FinanzOverview(
            int fromMonth,
            int untilMonth,
            int jahresergebnisId,
            int kassenbestandId,
            IQueryable<Buchung> nonCacheBase) : base(fromMonth, untilMonth, b => b.KostenartId)
        {
            this.jahresergebnisId = jahresergebnisId;
            this.kassenbestandId = kassenbestandId;
            this.nonCacheBase = nonCacheBase;
        }

        public override IEnumerable<ControllingColumnValue> GetSums<T>(IQueryable<T> buchungen)
        {
            // Sums Betrag over bookings whose Bilanzposition number begins with "3" or "5";
            // DefaultIfEmpty makes no matching rows give 0.
            yield return new ControllingColumnValue
            {
                AGroupId = null,
                BGroupId = this.jahresergebnisId,
                Value = buchungen.Where(b => b.Kostenart.Bilanzposition.Nummer.StartsWith("3") || b.Kostenart.Bilanzposition.Nummer.StartsWith("5")).Select(b => b.Betrag).DefaultIfEmpty().Sum()
            };

            // Reads nonCacheBase rather than buchungen and negates the total, so a Betrag sum of
            // 250 yields -250.
            yield return new ControllingColumnValue
            {
                AGroupId = null,
                BGroupId = this.kassenbestandId,
                Value = -this.nonCacheBase.Where(b=>b.Kostenart.Bilanzposition.Nummer == "12400").Select(b => b.Betrag).DefaultIfEmpty().Sum()
            };


            // The assignment query below uses the same non-neutral filter on the same bookings, so
            // every cost type id it produces has an entry here for TryGetSum to look up.
            var dictionary = FinanzOverview.GetDictionary(
                buchungen.Where(b => b.NBFinanz != NBFinanz.Neutral),
                this.GetSumExpression<T>());

            // Flattens each cost type's finance position assignments and removes duplicates inside
            // the query, then groups them by cost type id in memory after AsEnumerable.
            var finanzpositionszuordnungen = buchungen.Where(b => b.NBFinanz != NBFinanz.Neutral).SelectMany(
                b => b.Kostenart.Finanzpositionszuordnungen.Select(
                    z => new
                    {
                        Id = b.Kostenart.Id,
                        z.FinanzpositionId,
                        z.Inhalt,
                        z.Vorzeichenumkehr
                    })).Distinct().AsEnumerable().GroupBy(g => g.Id).Select(g => new
                    {
                        g.Key,
                        Finanzpositionszuordnungen = g.Select(z => new
                        {
                            z.FinanzpositionId,
                            z.Inhalt,
                            z.Vorzeichenumkehr
                        })
                    });

            foreach (var kostenartenFinanzpositionen in finanzpositionszuordnungen)
            {
                foreach (var finanzpositionszuordnung in kostenartenFinanzpositionen.Finanzpositionszuordnungen)
                {

                    var finanzpositionId = finanzpositionszuordnung.FinanzpositionId;
                    var inhalt = finanzpositionszuordnung.Inhalt;
                    var vorzeichenumkehr = finanzpositionszuordnung.Vorzeichenumkehr;

                    // An assignment asking for a Soll or Haben side that has no bookings yields no
                    // value at all, rather than a zero.
                    if (!FinanzOverview.TryGetSum(kostenartenFinanzpositionen.Key, inhalt, vorzeichenumkehr, dictionary, out var summe))
                    {
                        continue;
                    }

                    yield return new ControllingColumnValue
                    {
                        AGroupId = kostenartenFinanzpositionen.Key,
                        BGroupId = finanzpositionId,
                        Value = summe
                    };
                }
            }
        }

        /// <summary>
        /// Takes the aggregates for kostenartId from source; the indexer throws if the id is
        /// missing.
        /// </summary>
        private static bool TryGetSum(
            int kostenartId,
        Finanzpositionszuordnung.ZuordnungInhalt inhalt,
            bool vorzeichenumkehr,
            IDictionary<int, (decimal Sum, decimal HabenSum, decimal SollSum, bool AnyHaben, bool AnySoll)> source,
            out decimal sum)
        {
            var (Sum, HabenSum, SollSum, AnyHaben, AnySoll) = source[kostenartId];

            sum = 0;

            // Any inhalt other than Soll or Haben, Saldo included, takes the net sum and always
            // succeeds.
            switch (inhalt)
            {
                // Saldo
                default:
                    sum = Sum;
                    break;
                // Soll
                case Finanzpositionszuordnung.ZuordnungInhalt.Soll:
                    if (!AnySoll)
                    {
                        return false;
                    }

                    sum = SollSum;
                    break;
                // Haben
                case Finanzpositionszuordnung.ZuordnungInhalt.Haben:
                    if (!AnyHaben)
                    {
                        return false;
                    }

                    sum = HabenSum;
                    break;
            }

            // Example: a Haben sum of 120 with vorzeichenumkehr set becomes -120, and only then is
            // it rounded.
            if (vorzeichenumkehr == true)
            {
                sum = -sum;
            }

            sum = sum.AsRoundedCurrency();
            return true;
        }

        /// <summary>
        /// Executes one grouped query when ToDictionary runs, keyed by cost type id, with every sum
        /// weighted through the SumExpression.Placeholder calls that WithSumExpression combines
        /// with sumExpression.
        /// </summary>
        private static IDictionary<int, (decimal Sum, decimal HabenSum, decimal SollSum, bool AnyHaben, bool AnySoll)> GetDictionary<T>(
            IQueryable<T> queries,
            Expression<Func<T, decimal>> sumExpression)
            where T : Buchung
        {
            // A booking counts as Haben when it is Negativ with Betrag below 0 or otherwise has
            // Betrag above 0, and as Soll when it is Positiv and below 0 or Negativ and above 0.
            // Positiv +100 is Haben, while Positiv -30 and Negativ +20 are Soll. A Betrag of 0 is
            // in neither group, so it reaches only the net Sum.
            return queries
                .GroupBy(b => b.Kostenart.Id)
                .Select(g => new
                {
                    KostenartId = g.Key,
                    Sum = g.Sum(b => SumExpression.Placeholder(b)),
                    HabenSum = g.Sum(b => (b.NBFinanz == NBFinanz.Negativ ? b.Betrag < 0 : b.Betrag > 0) ? SumExpression.Placeholder(b) : 0),
                    AnyHaben = g.Any(b => b.NBFinanz == NBFinanz.Negativ ? b.Betrag < 0 : b.Betrag > 0),
                    SollSum = g.Sum(b => b.NBFinanz == NBFinanz.Positiv && b.Betrag < 0 || b.NBFinanz == NBFinanz.Negativ && b.Betrag > 0 ? SumExpression.Placeholder(b) : 0),
                    AnySoll = g.Any(b => b.NBFinanz == NBFinanz.Positiv && b.Betrag < 0 || b.NBFinanz == NBFinanz.Negativ && b.Betrag > 0)
                })
                .WithSumExpression(sumExpression)
                .ToDictionary(s => s.KostenartId, s => (s.Sum, s.HabenSum, s.SollSum, s.AnyHaben, s.AnySoll));
        }
    }
}
