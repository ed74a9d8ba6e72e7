/*
 * Turns a query over Rechnung entities into per-invoice results that carry the mapped DTO, its
 * Aufteilungen and workflow data, and keeps only rows the current person may see. Data passes
 * through stages. A level-1 query holds raw per-dimension person permissions and group access.
 * GetLevel2 folds these into one IsPermissioned flag per Aufteilung. FilterPermissions restricts
 * rows and can sort and limit them. GetIntermediate runs the query and finishes each row in
 * parallel with archive data and Prüfung details resolved through the injected definitionCache and
 * archiveManager. GetPermissionedQuery stops before execution so callers can compose the query
 * further.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using AutoMapper;

using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataAccessLayer;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using static Telrovik.Shared.Functions;
using Telrovik.Utils;

using DelegateDecompiler;
using AufteilungScope = Telrovik.DataModels.Rechnung.AufteilungScope;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    internal partial class RechnungFilter
    {
        /// <summary>
        /// Both dependencies are read during per-row finishing: definitionCache resolves Prüfungen
        /// by id and archiveManager turns serialized archive data into objects.
        /// </summary>
        public RechnungFilter(WorkflowDefinitionCache definitionCache, Archive.ArchiveManager archiveManager)
        {
            this.definitionCache = definitionCache;
            this.archiveManager = archiveManager;
        }

        private readonly WorkflowDefinitionCache definitionCache;
        private readonly Archive.ArchiveManager archiveManager;

        /// <summary>
        /// Expression-bodied, so the mapper is fetched from the factory instance on every access,
        /// including from the parallel workers in GetIntermediate.
        /// </summary>
        private static IMapper Mapper => BusinessLogicLayer.Mapper.MapperFactory.Instance.GetMapper();
        /// <summary>
        /// One visitor instance is shared by all RechnungFilter instances; Select uses it to
        /// rewrite selector expressions before they are mapped.
        /// </summary>
        private static readonly PermissionCheckerLinqProvider permissionCheckerLinqProvider = new PermissionCheckerLinqProvider();

        /// <summary>
        /// Runs the database query when called, with no sorting or limit; the per-row mapping in
        /// the returned sequence is deferred until enumeration.
        /// </summary>
        public IEnumerable<RechnungIntermediate<RechnungDto>> GetRechnungDtos(IQueryable<DataModels.Rechnung.Rechnung> baseQuery, Person currentPerson)
        {
            var query = GetLevel1IntermediateQuery(baseQuery, currentPerson);

            return GetIntermediate(query, currentPerson);
        }

        /// <summary>
        /// Returns the row-filtered query unexecuted and unsorted. Its IsPermissioned flags are the
        /// level-2 values only, without the Verantwortlicher and deletion adjustment that
        /// GetIntermediate applies.
        /// </summary>
        public IQueryable<Level2Intermediate<RechnungDto>> GetPermissionedQuery(IQueryable<DataModels.Rechnung.Rechnung> baseQuery, Person currentPerson)
        {
            var query = GetLevel1IntermediateQuery(baseQuery, currentPerson);

            return FilterPermissions(GetLevel2(query), currentPerson, null, true, null);
        }

        /// <summary>
        /// Fields shared by every stage, from the level-1 query to the final result.
        /// </summary>
        public abstract class RechnungIntermediateBase<T>
            where T : RechnungPreviewDto
        {
            public T Rechnung { get; set; }
            public bool HasFullAccessToAbteilung { get; set; }
            public PrüfungInfoIntermediate PrüfungInfo { get; set; }
            public IEnumerable<PrüfungInfoIntermediate> PastPrüfungenInfo { get; set; }
            public RückstellungInfoIntermediate RückstellungInfo { get; set; }
            public byte? Zahlungsfrist { get; set; }
            public IEnumerable<byte> SkontogrenzenTage { get; set; }
            public DateTime? WorkflowStart { get; set; }
        }

        /// <summary>
        /// Holds the raw archive bytes only in the query stages; GetIntermediate converts them into
        /// Rechnung.ArchiveData, and RechnungIntermediate has no such field.
        /// </summary>
        public abstract class InternalRechnungIntermediateBase<T> : RechnungIntermediateBase<T>
            where T : RechnungPreviewDto
        {
            public IEnumerable<byte> ArchiveDataSerialized { get; set; }
        }

        /// <summary>
        /// Carries the raw permission facts per Aufteilung, which GetLevel2 reduces to a single
        /// flag.
        /// </summary>
        private class Level1Intermediate<T> : InternalRechnungIntermediateBase<T>
            where T : RechnungPreviewDto
        {
            public IEnumerable<Level1AufteilungIntermediate> Aufteilungen { get; set; }
        }

        /// <summary>
        /// Public because GetPermissionedQuery exposes it as the element type of its query.
        /// </summary>
        public class Level2Intermediate<T> : InternalRechnungIntermediateBase<T>
            where T : RechnungPreviewDto
        {
            public IEnumerable<AufteilungIntermediate> Aufteilungen { get; set; }
        }

        public class RechnungIntermediate<T> : RechnungIntermediateBase<T>
            where T : RechnungPreviewDto
        {
            public IEnumerable<AufteilungIntermediate> Aufteilungen { get; set; }
        }

        public abstract class AufteilungIntermediateBase
        {
            public AufteilungDto Aufteilung { get; set; }
        }

        /// <summary>
        /// For each of the four dimensions (Kostenart, Kostenstelle, Kostenträger, Projekt), it
        /// holds a person-level entry and a group access level; a null entry means the person has
        /// no explicit entry for that dimension.
        /// </summary>
        private class Level1AufteilungIntermediate : AufteilungIntermediateBase
        {
            /// <summary>
            /// IsDenied vetoes access in GetLevel2 regardless of group access; an entry that is
            /// neither denied nor full still counts as some access.
            /// </summary>
            public class PermissionInfo
            {
                public bool IsDenied { get; set; }

                public bool HasFullAccess { get; set; }
            }

            /// <summary>
            /// The numeric order matters: GetLevel2 tests Kostenart with "&gt; None" and the other
            /// dimensions with "!= None", which are equivalent for these three values.
            /// </summary>
            public enum GroupAccess
            {
                None = 0,
                NormalAccess = 1,
                FullAccess = 2
            }

            public PermissionInfo KostenartPersonPermission { get; set; }
            public PermissionInfo KostenstellePersonPermission { get; set; }
            public PermissionInfo KostenträgerPersonPermission { get; set; }
            public PermissionInfo ProjektPersonPermission { get; set; }

            public GroupAccess KostenartGroupAccess { get; set; }
            public GroupAccess KostenstelleGroupAccess { get; set; }
            public GroupAccess KostenträgerGroupAccess { get; set; }
            public GroupAccess ProjektGroupAccess { get; set; }
        }

        public class AufteilungIntermediate : AufteilungIntermediateBase
        {
            /// <summary>
            /// Set by GetLevel2, then recomputed in GetIntermediate so that deleted Aufteilungen
            /// become false and ones the current person is responsible for can become true.
            /// </summary>
            public bool IsPermissioned { get; set; }
        }

        /// <summary>
        /// Id is resolved to a full Prüfung through definitionCache; the remaining flags drive the
        /// row conditions in FilterPermissions.
        /// </summary>
        public class PrüfungInfoIntermediate
        {
            public int Id { get; set; }

            public bool IsCurrentPersonInPrüfung { get; set; }
            public AufteilungScope Scope { get; set; }
            public bool RequireObjectPermissions { get; set; }
            public bool CanAufteilungsverantwortlicherAudit { get; set; }
        }

        public class RückstellungInfoIntermediate
        {
            public string Kommentar { get; set; }
            public DateTime? Datum { get; set; }

            public DateTime? Frist { get; set; }

            public PersonListDto Person { get; set; }
        }

        /// <summary>
        /// Sorting and limit are passed to FilterPermissions, so they are applied in the query
        /// before any rows are loaded.
        /// </summary>
        private IEnumerable<RechnungIntermediate<T>> GetIntermediate<T>(IQueryable<Level1Intermediate<T>> query, Person currentPerson, string sortPropertyName = null, bool ascending = true, int? maxCount = null)
            where T : RechnungPreviewDto
        {
            // Captured on the calling thread because the parallel workers below need it to rebuild
            // their principal.
            var accountUserSecurityToken = UserContextProvider.Instance.Current.Identity;

            var resultsSql = FilterPermissions(GetLevel2(query), currentPerson, sortPropertyName, ascending, maxCount).Decompile();
            // ToArray materialises the query on the calling thread, so the database work finishes
            // before the parallel mapping starts. The parallel Select stays lazy and runs each
            // time the result is enumerated; it keeps the query's order.
            var resultsList = resultsSql.ToArray()
                .AsParallel()
                .AsOrdered()
                .Select(e =>
                {
                    //Threads are not part of ASP.net Pipeline by default, but called by ASP.net.
                    //That means the UserContextProvider is not properly setup per default.
                    //Override CurrentPrincipal here to revert to the used UserContext (ColleagueId is leading).
                    System.Threading.Thread.CurrentPrincipal = new Helpers.Principal(accountUserSecurityToken);

                    // Example: an Aufteilung that is not deleted has the current person as
                    // Verantwortlicher, and its level-2 flag is false. With no PrüfungInfo, the ??
                    // true makes it permissioned. If the PrüfungInfo has
                    // CanAufteilungsverantwortlicherAudit false, it stays false. A deleted
                    // Aufteilung is always false.
                    var aufteilungen = e.Aufteilungen
                        .Select(a => new AufteilungIntermediate
                        {
                            Aufteilung = a.Aufteilung,
                            IsPermissioned = !a.Aufteilung.IsDeleted && (((e.PrüfungInfo?.CanAufteilungsverantwortlicherAudit ?? true) && a.Aufteilung.Verantwortlicher != null && a.Aufteilung.Verantwortlicher.Id == currentPerson.Id) || a.IsPermissioned)
                        })
                        .ToArray();

                    // The DTO receives every Aufteilung of the row, including deleted and
                    // unpermissioned ones; only the flags in the returned intermediate record the
                    // distinction.
                    e.Rechnung.Aufteilungen = aufteilungen.Select(a => a.Aufteilung).ToList();

                    e.Rechnung.ArchiveData = GetArchiveData(e.ArchiveDataSerialized);

                    // A rejected invoice, or one with no current Prüfung, keeps whatever Prüfung
                    // value the mapping left on the DTO.
                    if (e.Rechnung.RejectedInfo == null && e.PrüfungInfo != null)
                    {
                        e.Rechnung.Prüfung = Mapper.Map<PrüfungInfo>(definitionCache.GetPrüfung(e.PrüfungInfo.Id));
                    }

                    // No ToList here, so the lookup and mapping run again each time
                    // ProcessedPrüfungen is enumerated.
                    e.Rechnung.ProcessedPrüfungen = e.PastPrüfungenInfo
                        .Select(p => Mapper.Map<PrüfungInfo>(definitionCache.GetPrüfung(p.Id)));

                    // The DTO mutated above is handed on; ArchiveDataSerialized is not carried
                    // into the result.
                    return new RechnungIntermediate<T>
                    {
                        Aufteilungen = aufteilungen,
                        HasFullAccessToAbteilung = e.HasFullAccessToAbteilung,
                        PastPrüfungenInfo = e.PastPrüfungenInfo,
                        PrüfungInfo = e.PrüfungInfo,
                        Rechnung = e.Rechnung,
                        RückstellungInfo = e.RückstellungInfo,
                        Zahlungsfrist = e.Zahlungsfrist,
                        SkontogrenzenTage = e.SkontogrenzenTage,
                        WorkflowStart = e.WorkflowStart
                    };
                });

            return resultsList;
        }

        /// <summary>
        /// Null bytes, or a null from the first deserialization step, both yield null; otherwise
        /// the archive manager converts the intermediate object.
        /// </summary>
        private ArchiveData GetArchiveData(IEnumerable<byte> source)
        {
            if (source == null)
                return null;

            var deserializedObject = DataModels.Rechnung.Rechnung.Deserialize(source.ToArray());
            return deserializedObject == null ? null : archiveManager.Archive.Deserialize(deserializedObject);
        }

        /// <summary>
        /// Rule per Aufteilung: any explicit person denial on any dimension excludes it. Otherwise
        /// it needs full Kostenart access by person or group. Failing that, it needs some Kostenart
        /// access plus either full access on Kostenstelle, Kostenträger or Projekt, or some
        /// Kostenstelle access with at least one of Kostenträger or Projekt set and some access on
        /// each of those that is set.
        /// </summary>
        private static IQueryable<Level2Intermediate<T>> GetLevel2<T>(IQueryable<Level1Intermediate<T>> query)
            where T : RechnungPreviewDto
        {
            return from e in query
                   select new Level2Intermediate<T>
                   {
                       Aufteilungen = from a in e.Aufteilungen
                                      select new AufteilungIntermediate
                                      {
                                          // Example: Kostenart group NormalAccess, a non-full
                                          // Kostenstelle person entry, Kostenträger set with group
                                          // NormalAccess and Projekt null, with no denials, gives
                                          // true. The same case with both Kostenträger and Projekt
                                          // null gives false.
                                          Aufteilung = a.Aufteilung,
                                          IsPermissioned = ((a.KostenartPersonPermission == null || !a.KostenartPersonPermission.IsDenied)
                                                           && (a.KostenstellePersonPermission == null || !a.KostenstellePersonPermission.IsDenied)
                                                           && (a.KostenträgerPersonPermission == null || !a.KostenträgerPersonPermission.IsDenied)
                                                           && (a.ProjektPersonPermission == null || !a.ProjektPersonPermission.IsDenied)
                                                           && ((a.KostenartPersonPermission != null &&  a.KostenartPersonPermission.HasFullAccess)
                                                             || a.KostenartGroupAccess == Level1AufteilungIntermediate.GroupAccess.FullAccess
                                                             || ((a.KostenartPersonPermission != null || a.KostenartGroupAccess > Level1AufteilungIntermediate.GroupAccess.None)
                                                                 && ((a.KostenstellePersonPermission != null && a.KostenstellePersonPermission.HasFullAccess)
                                                                     || a.KostenstelleGroupAccess == Level1AufteilungIntermediate.GroupAccess.FullAccess
                                                                     || (a.KostenträgerPersonPermission != null && a.KostenträgerPersonPermission.HasFullAccess)
                                                                     || a.KostenträgerGroupAccess == Level1AufteilungIntermediate.GroupAccess.FullAccess
                                                                     || (a.ProjektPersonPermission != null && a.ProjektPersonPermission.HasFullAccess)
                                                                     || a.ProjektGroupAccess == Level1AufteilungIntermediate.GroupAccess.FullAccess
                                                                     || ((a.KostenstellePersonPermission != null || a.KostenstelleGroupAccess != Level1AufteilungIntermediate.GroupAccess.None)
                                                                         && (a.Aufteilung.Kostenträger != null || a.Aufteilung.Projekt != null)
                                                                         && (a.Aufteilung.Kostenträger == null || a.KostenträgerPersonPermission != null || a.KostenträgerGroupAccess != Level1AufteilungIntermediate.GroupAccess.None)
                                                                         && (a.Aufteilung.Projekt == null || a.ProjektPersonPermission != null || a.ProjektGroupAccess != Level1AufteilungIntermediate.GroupAccess.None))))))
                                      },
                       ArchiveDataSerialized = e.ArchiveDataSerialized,
                       PrüfungInfo = e.PrüfungInfo,
                       HasFullAccessToAbteilung = e.HasFullAccessToAbteilung,
                       PastPrüfungenInfo = e.PastPrüfungenInfo,
                       Rechnung = e.Rechnung,
                       RückstellungInfo = e.RückstellungInfo,
                       Zahlungsfrist = e.Zahlungsfrist,
                       SkontogrenzenTage = e.SkontogrenzenTage,
                       WorkflowStart = e.WorkflowStart
                   };
        }

        /// <summary>
        /// A null currentPerson throws even when no filtering would apply.
        /// </summary>
        private static IQueryable<Level2Intermediate<T>> FilterPermissions<T>(IQueryable<Level2Intermediate<T>> query, Person currentPerson, string sortPropertyName, bool ascending, int? maxCount)
            where T : RechnungPreviewDto
        {
            if (currentPerson == null)
                throw new ArgumentNullException(nameof(currentPerson));

            var resultQuery = query;

            // Holders of AlleRechnungenAnzeigen skip row filtering entirely and see every row of
            // the base query.
            if (!currentPerson.SatisfiesFunction(RechnungseingangFunctions.AlleRechnungenAnzeigen))
            {
                // Copied into a local so the expression captures a plain id value rather than the
                // Person object.
                var currentPersonId = currentPerson.Id;
                // Because && binds tighter than ||, each of the last three unparenthesised lines
                // forms one alternative. A row is visible if the person is its Verantwortlicher,
                // or via the Abteilung rule, or via one of the four Prüfung rules. Past-Prüfung
                // rules test the Prüfung and the Aufteilungen independently. Scope None instead
                // requires a non-deleted Aufteilung that is not permissioned.
                resultQuery = query.Where(r => (r.Rechnung.Verantwortlicher != null && r.Rechnung.Verantwortlicher.Id == currentPersonId)
                                               || (r.HasFullAccessToAbteilung
                                                   && (r.Aufteilungen.Any(
                                                        a => !a.Aufteilung.IsDeleted && a.Aufteilung.Verantwortlicher != null && a.Aufteilung.Verantwortlicher.Id == currentPersonId)
                                                       || (r.PrüfungInfo != null && r.PrüfungInfo.IsCurrentPersonInPrüfung && !r.PrüfungInfo.RequireObjectPermissions)
                                                       || r.PastPrüfungenInfo.Any(p => p.IsCurrentPersonInPrüfung && !p.RequireObjectPermissions)))
                                               || (r.PrüfungInfo != null && r.PrüfungInfo.IsCurrentPersonInPrüfung && r.PrüfungInfo.Scope != AufteilungScope.None && r.Aufteilungen.Any(a => !a.Aufteilung.IsDeleted && ((r.PrüfungInfo.CanAufteilungsverantwortlicherAudit && a.Aufteilung.Verantwortlicher != null && a.Aufteilung.Verantwortlicher.Id == currentPersonId) || a.IsPermissioned)))
                                               || r.PastPrüfungenInfo.Any(p => p.IsCurrentPersonInPrüfung && p.Scope != AufteilungScope.None) && r.Aufteilungen.Any(a => !a.Aufteilung.IsDeleted && a.IsPermissioned)
                                               || (r.PrüfungInfo != null && r.PrüfungInfo.IsCurrentPersonInPrüfung && r.PrüfungInfo.Scope == AufteilungScope.None) && r.Aufteilungen.Any(a => !a.Aufteilung.IsDeleted && !a.IsPermissioned)
                                               || r.PastPrüfungenInfo.Any(p => p.IsCurrentPersonInPrüfung && p.Scope == AufteilungScope.None) && r.Aufteilungen.Any(a => !a.Aufteilung.IsDeleted && !a.IsPermissioned));
            }

            // maxCount is applied only inside this block, so without a sort property no limit is
            // applied.
            if (!string.IsNullOrEmpty(sortPropertyName))
            {
                // Only a property of T that also has a setter is accepted; anything else throws
                // before the query is touched.
                var propertyInfo = typeof(T).GetProperty(sortPropertyName);
                if (propertyInfo == null || propertyInfo.SetMethod == null)
                {
                    throw new Exception($"Nach der Eigenschaft \"{sortPropertyName}\" kann nicht sortiert werden.");
                }

                // Builds e => e.Rechnung.<property> with the property's own type. A decimal
                // property thus yields a key selector returning decimal, matching the OrderBy type
                // arguments chosen below.
                var entityParameter = System.Linq.Expressions.Expression.Parameter(typeof(Level2Intermediate<T>));
                var selectorAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Property(entityParameter, nameof(Level2Intermediate<T>.Rechnung)), propertyInfo);
                var innerAccess = System.Linq.Expressions.Expression.Lambda(selectorAccess, entityParameter);

                // Each call is given a template call plus the element type and key type; the
                // results are invoked by reflection because the key type is known only at run
                // time.
                var orderByMethod = AssemblyUtils.GetGenericMethod(() => Queryable.OrderBy(resultQuery, e => e.Rechnung), new[] { typeof(Level2Intermediate<T>), selectorAccess.Type });
                var orderByDescendingMethod = AssemblyUtils.GetGenericMethod(() => Queryable.OrderByDescending(resultQuery, e => e.Rechnung), new[] { typeof(Level2Intermediate<T>), selectorAccess.Type });

                // The query is reassigned to the ordered one, so the later Take applies to sorted
                // rows.
                resultQuery = (IQueryable<Level2Intermediate<T>>) (ascending
                                  ? orderByMethod.Invoke(null, new object[] { resultQuery, innerAccess })
                                  : orderByDescendingMethod.Invoke(null, new object[] { resultQuery, innerAccess }));

                if (maxCount != null)
                {
                    resultQuery = resultQuery.Take(maxCount.Value);
                }
            }

            return resultQuery;
        }

        /// <summary>
        /// The selector is first rewritten by the shared permission visitor and then handed to
        /// MapperSelect with the source query.
        /// </summary>
        private static IQueryable<TResult> Select<TSource, TResult>(IQueryable<TSource> source, System.Linq.Expressions.Expression<Func<TSource, TResult>> selector)
        {
            selector = (System.Linq.Expressions.Expression<Func<TSource, TResult>>)permissionCheckerLinqProvider.Visit(selector);
            return BusinessLogicLayer.Mapper.MapperExtensions.MapperSelect(source, selector);
        }
    }
}
