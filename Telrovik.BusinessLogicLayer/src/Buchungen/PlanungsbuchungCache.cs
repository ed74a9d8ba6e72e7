/*
 * Condenses plan bookings into aggregated cache lines and rebuilds bookings from those lines.
 * GetCacheLines groups the source query by period, plan-state date and cost dimensions, summing
 * amounts and counting rows per group. GetBuchung turns one cache line back into a T, resolving
 * related entities from a BaseObjectContainer. Both methods carry the same key fields, so they
 * stay in step when one changes.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using Telrovik.Repository;
using Telrovik.DataModels.Permission;
using Telrovik.Utils;
using Telrovik.DataAccessLayer.Helpers;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    /// <summary>
    /// The new() constraint on T lets GetBuchung create bookings directly.
    /// </summary>
    class PlanungsbuchungCache<T, TPermissionHandler>
        : BuchungCache<T, TPermissionHandler>
        where T : DataModels.Controlling.Finanzcontrolling.Planungsbuchung, new()
        where TPermissionHandler : IEntityPermissionHandler<T>, new()
    {
        protected PlanungsbuchungCache(DataRepository<T> repository, bool nbFinanz) : base(repository, nbFinanz) { }

        protected override IQueryable<CacheLine> GetCacheLines(IQueryable<T> source)
        {
            // Without nbFinanz, NBFinanz is fixed to its default and Positive to true, so amounts
            // of opposite sign net into one line: 100 and -30 under one key give Betrag 70, Count
            // 2. With nbFinanz, groups also split by NBFinanz and sign, giving two lines, 100 and
            // -30.
            var query = !nbFinanz
                ? source
                    .GroupBy(b => new
                        {
                            Periode = b.IsEntireYear
                                ? new DateTime(b.Periode.Year, 1, 1)
                                : b.Periode,
                            Planstandsdatum = b.Planstand != null ? (DateTime?)b.Planstand.Datum : (DateTime?)null,
                            b.KostenartId,
                            b.KostenstelleId,
                            b.KostenträgerId,
                            b.ProjektId,
                            b.IsEntireYear,
                            NBFinanz = default(DataModels.Controlling.Finanzcontrolling.NBFinanz),
                            Positive = true
                        }
                    )
                : source
                    .GroupBy(b => new
                        {
                            Periode = b.IsEntireYear
                                ? new DateTime(b.Periode.Year, 1, 1)
                                : b.Periode,
                            Planstandsdatum = b.Planstand != null ? (DateTime?)b.Planstand.Datum : (DateTime?)null,
                            b.KostenartId,
                            b.KostenstelleId,
                            b.KostenträgerId,
                            b.ProjektId,
                            b.IsEntireYear,
                            b.NBFinanz,
                            Positive = b.Betrag >= 0
                        }
                    );

            // Count is cast to long to match the CacheLine field.
            return query
                .Select(g => new CacheLine()
                {
                    Periode = g.Key.Periode,
                    Planstandsdatum = g.Key.Planstandsdatum,
                    KostenartId = g.Key.KostenartId,
                    KostenstelleId = g.Key.KostenstelleId,
                    KostenträgerId = g.Key.KostenträgerId,
                    ProjektId = g.Key.ProjektId,
                    IsEntireYear = g.Key.IsEntireYear,
                    NBFinanz = g.Key.NBFinanz,
                    Positive = g.Key.Positive,
                    Betrag = g.Sum(b => b.Betrag),
                    Count = (long)g.Count()
                })
                .AsDbQuery();
        }

        /// <summary>
        /// Kostenart and Kostenstelle are looked up unconditionally, while Kostenträger and Projekt
        /// are resolved only when their ids are present. Count is not carried over to the booking.
        /// </summary>
        protected override T GetBuchung(CacheLine b, BaseObjectContainer baseObjectContainer)
        {
            T p = new T();
            p.KostenartId = b.KostenartId;
            p.Kostenart = baseObjectContainer.Kostenarts[b.KostenartId];
            p.KostenstelleId = b.KostenstelleId;
            p.Kostenstelle = baseObjectContainer.Kostenstelles[b.KostenstelleId];
            p.KostenträgerId = b.KostenträgerId;
            p.Kostenträger = b.KostenträgerId.HasValue ? baseObjectContainer.Kostenträgers[b.KostenträgerId.Value] : null;
            p.ProjektId = b.ProjektId;
            p.Projekt = b.ProjektId.HasValue ? baseObjectContainer.Projekts[b.ProjektId.Value] : null;
            p.IsEntireYear = b.IsEntireYear;
            p.Periode = b.Periode;
            // Planstand becomes a new object holding only Datum, not an entity loaded from the
            // repository.
            p.Planstand = b.Planstandsdatum.HasValue ? new DataModels.Controlling.Finanzcontrolling.Planstand() { Datum = b.Planstandsdatum.Value } : null;
            p.Betrag = b.Betrag;
            p.NBFinanz = b.NBFinanz;

            return p;
        }
    }
}
