/*
 * Extension helpers for Rechnung queries. They cover a reserve check, a filter of check results by
 * Rechnung id, and two builders of the set of current check results. A result is current when no
 * result with the same key in the same filtered source has a strictly later Date. The key is
 * Rechnung plus check for invoice results, and split plus check for split results. Both kinds are
 * concatenated, and results flagged Pending are dropped, all composed as IQueryable without
 * enumerating.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.DataModels.Rechnung;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    using Rechnung = Telrovik.DataModels.Rechnung.Rechnung;
    using PrüfungsergebnisResult = Telrovik.DataModels.Rechnung.PrüfungsergebnisResult;

    static class RechnungExtensions
    {
        /// <summary>
        /// Reserve info counts only when a date is set and the deadline is absent or still after
        /// the local current time; a deadline equal to now counts as expired.
        /// </summary>
        public static bool HasRückstellungInfo(this Rechnung rechnung)
        {
            return rechnung.RückstellungDatum != null &&
                   (rechnung.RückstellungFrist == null ||
                   rechnung.RückstellungFrist > DateTime.Now);
        }

        /// <summary>
        /// The type parameter shares its name with the entity type, so here it means the caller's
        /// element type. Split results match on their split's Rechnung id; any other element is
        /// cast to Rechnungsprüfungsergebnis and matched on RechnungId.
        /// </summary>
        public static IQueryable<Prüfungsergebnis> ForRechnung<Prüfungsergebnis>(
            this IQueryable<Prüfungsergebnis> source, int rechnungId) =>
            source.Where(e =>
                e is Aufteilungsprüfungsergebnis
                    ? (e as Aufteilungsprüfungsergebnis).AufteilungRechnungId == rechnungId
                    : (e as Rechnungsprüfungsergebnis).RechnungId == rechnungId);

        public static IQueryable<Prüfungsergebnis> GetCurrentErgebnisse(
            this PermissiveRepository<Prüfungsergebnis> repository, int? rechnungId = null)
        {
            // first the Prüfungsergebnissen for Rechnung..
            var rechnungsprüfungsergebnisseSource = repository.All()
                .OfType<Rechnungsprüfungsergebnis>();

            // A null id keeps results for every Rechnung.
            if (rechnungId != null)
            {
                rechnungsprüfungsergebnisseSource =
                    rechnungsprüfungsergebnisseSource.Where(e => e.RechnungId == rechnungId.Value);
            }

            // Example: results dated 1 March and 5 March for the same Rechnung and check keep only
            // the 5 March one. Two results sharing the latest date both survive, since neither is
            // strictly later.
            var rechnungsprüfungsergebnisseCurrent = rechnungsprüfungsergebnisseSource
                .Where(e => !rechnungsprüfungsergebnisseSource
                    .Any(r => e.RechnungId == r.RechnungId &&
                              e.RechnungsprüfungId == r.RechnungsprüfungId &&
                              r.Date > e.Date))
                .AsQueryable<Prüfungsergebnis>();

            // Results of deleted splits are removed before the latest-per-key selection, so they
            // never count as current.
            var aufteilungsprüfungsergebnisseSource = repository.All()
                .OfType<Aufteilungsprüfungsergebnis>()
                .Where(e => !e.Aufteilung.IsDeleted);

            if (rechnungId != null)
            {
                aufteilungsprüfungsergebnisseSource =
                    aufteilungsprüfungsergebnisseSource.Where(e => e.AufteilungRechnungId == rechnungId.Value);
            }

            // Here the key is split plus check, so two splits of one Rechnung keep separate latest
            // results.
            var aufteilungsprüfungsergebnisseCurrent = aufteilungsprüfungsergebnisseSource
                .Where(e => !aufteilungsprüfungsergebnisseSource
                    .Any(a => e.AufteilungsprüfungId == a.AufteilungsprüfungId &&
                              e.AufteilungId == a.AufteilungId &&
                              a.Date > e.Date));

            // Pending is filtered after the latest is chosen. If the newest result for a key is
            // Pending, that key yields nothing rather than falling back to an older result.
            return rechnungsprüfungsergebnisseCurrent.Concat(aufteilungsprüfungsergebnisseCurrent)
                .Where(e => (e.Result & PrüfungsergebnisResult.Pending) != PrüfungsergebnisResult.Pending);
        }

        /// <summary>
        /// Same selection as the other overload, but each branch is projected to T by its own
        /// expression before Concat. Results of deleted splits are not excluded here.
        /// </summary>
        public static IQueryable<T> GetCurrentErgebnisse<T>(
            this PermissiveRepository<Prüfungsergebnis> repository,
            Expression<Func<Rechnungsprüfungsergebnis, T>> rechnungExpression,
            Expression<Func<Aufteilungsprüfungsergebnis, T>> aufteilungExpression,
            int? rechnungId = null)
        {
            var rechnungsprüfungsergebnisseSource = repository.All()
                .OfType<Rechnungsprüfungsergebnis>();

            if (rechnungId != null)
            {
                rechnungsprüfungsergebnisseSource =
                    rechnungsprüfungsergebnisseSource.Where(e => e.RechnungId == rechnungId.Value);
            }

            var rechnungsprüfungsergebnisseCurrent = rechnungsprüfungsergebnisseSource
                .Where(e => !rechnungsprüfungsergebnisseSource
                    .Any(r => e.RechnungId == r.RechnungId &&
                              e.RechnungsprüfungId == r.RechnungsprüfungId &&
                              r.Date > e.Date))
                .Where(e => (e.Result & PrüfungsergebnisResult.Pending) != PrüfungsergebnisResult.Pending)
                .Select(rechnungExpression);

            var aufteilungsprüfungsergebnisseSource = repository.All()
                .OfType<Aufteilungsprüfungsergebnis>();

            if (rechnungId != null)
            {
                aufteilungsprüfungsergebnisseSource =
                    aufteilungsprüfungsergebnisseSource.Where(e => e.AufteilungRechnungId == rechnungId.Value);
            }

            var aufteilungsprüfungsergebnisseCurrent = aufteilungsprüfungsergebnisseSource
                .Where(e => !aufteilungsprüfungsergebnisseSource
                    .Any(a => e.AufteilungsprüfungId == a.AufteilungsprüfungId &&
                              e.AufteilungId == a.AufteilungId &&
                              a.Date > e.Date))
                .Where(e => (e.Result & PrüfungsergebnisResult.Pending) != PrüfungsergebnisResult.Pending)
                .Select(aufteilungExpression);

            return rechnungsprüfungsergebnisseCurrent.Concat(aufteilungsprüfungsergebnisseCurrent);
        }

        /// <summary>
        /// Escalation is allowed only when the Rechnung is not yet sent to FiBu, has no rejection,
        /// and has either no reserve info or reserve info without a deadline.
        /// </summary>
        public static bool GetCanHasEskalation(this RechnungPreviewDto rechnung) =>
            !rechnung.AnFiBuÜbermittelt && rechnung.RejectedInfo == null &&
            rechnung.RückstellungInfo?.Frist == null;
    }
}
