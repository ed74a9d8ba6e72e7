/*
 * Part of the booking manager: disposal, a generic booking search and two static argument helpers.
 * GetBuchungen takes a serialized filter over a DTO type and rewrites it onto the target DTO. It
 * then maps the filter to the entity type, rewrites period and parent references, and ANDs in an
 * optional pre-filter. The repository runs the result, and the resulting DTOs get per-item write
 * and delete permissions. For planning bookings it either drops cancelled entries together with
 * their cancellations, or adds the cancellation entries of the matches. Dispose unsubscribes from
 * base object changes at most once.
 */
#region using

using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataAccessLayer.Helpers;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;
using Telrovik.Utils;
using Telrovik.Utils.Linq;
using LinqKit;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.Shared;
using AutoMapper.Extensions.ExpressionMapping;
using Serialize.Linq.Nodes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Telrovik.BusinessLogicLayer.Mapper;
#endregion

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    /// <summary>
    /// Buchungen 
    /// </summary>
    [RequiredModule(LicenseModule.Controlling)]
    public partial class BuchungManager : ObjectManager<BuchungManager>, IDisposable
    {

        #region IDisposable

        /// <summary>
        /// disposedValue makes repeated calls no-ops; the change subscription is released only on
        /// the disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.UnsubscribeBaseObjectChanges();
                }
                // Set on both paths, so a later call does nothing even if the first one was not
                // disposing.
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Ds Nimm NICHT Änderung am Code vor. Fügen den Bereinigungscode in Bereinigung (bool Platz) oben Bereiche.
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Controlling));
            // Checks the Controlling license first, then disposes managed state.
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Static, so each of these instances is shared by all manager instances and threads.
        /// </summary>
        private static readonly AllParentsVisitor allParentsVisitor = new AllParentsVisitor();
        private static readonly SpecialBaseObjectVisitor specialBaseObjectVisitor = new SpecialBaseObjectVisitor();
        private static readonly PermissionCheckerLinqProvider linqProvider = new PermissionCheckerLinqProvider();

        private class ObjectCount
        {
            public int ObjectId { get; set; }
            public int Count { get; set; }
        }

        /// <summary>
        /// count of zero or less means no limit. excludeDeletedItems and stornoScopeInside only
        /// take effect for planning-booking queries. stornoScopeInside decides whether cancellation
        /// entries must also match the search expression.
        /// </summary>
        private IEnumerable<TTarget> GetBuchungen<TRepository, TEntity, TTarget>(ExpressionNode expression, System.Linq.Expressions.Expression<Func<TEntity, bool>> preExpression, int count,
                                                                                 bool excludeDeletedItems, bool stornoScopeInside)
            where TRepository : Buchung, new() where TEntity : TRepository, new() where TTarget : BuchungDto
        {
            // A missing expression is rejected with ArgumentException, not ArgumentNullException.
            if (expression == null) throw new ArgumentException("Es wurde kein Suchausdruck übergeben", nameof(expression));

            var repo = this.GetRepository<TRepository>();
            // The source DTO type is looked up by the simple name of the lambda's first generic
            // argument in the assembly that defines Dto. Assembly.GetType returns null when no
            // type there has that name.
            var source = typeof(Dto).Assembly.GetType(expression.Type.GenericArguments.First().Name);
            // Rebinds the deserialized lambda from its source DTO parameter to TTarget.
            Expression<Func<TTarget, bool>> target = (Expression<Func<TTarget, bool>>)ExpressionTransformer.Transform((LambdaExpression)expression.ToExpression(), source, typeof(TTarget));
            // Bei Planungsbuchungen müssen Bedingungen mit Planungsbuchung.BuchungStatusDatum replaced werden. Die Differenzierung ist wichtig, da bei Normalen Buchungen das Feld BuchungStatus nicht erhalten ist
            if (AssemblyUtils.Implements<Telrovik.DataModels.Controlling.Finanzcontrolling.Planungsbuchung>(typeof(TEntity)))
            {
                // Members typed as PlanungsbuchungDto are retargeted to TTarget before the
                // planning-status date conversion runs.
                target = (Expression<Func<TTarget, bool>>)new Telrovik.Utils.Linq.ReplaceTypeVisitor(typeof(PlanungsbuchungDto), typeof(TTarget)).Visit(target);
                target = PlanstandDatumExpressionVisitor.Convert(target);
            }
            #region Mapping TTarget to TEntity

            // AutoMapper expression mapping translates the DTO predicate into an entity predicate
            // using the configured maps.
            var entityExpression = this.Mapper.MapExpression<Expression<Func<TEntity, bool>>>(target);           

            // bei allen ...Periode-Einträgen muss in Periode und PeriodeSV unterschieden werden. 
            // Lösung: es gibt 2 DtoProperties, abhängig von der Filterart muss hier die richtige eingelesen werden. Ist man in BePlanung muss Periode gelesen werden ansonsten PeriodeSV. 
            // Wird Buchungsbereich aus erhalt (keiner von Plan und Bewegung besitzen Periode)  muss keiner von beiden gelesen werden, da ja PostenArtId gesetzt wird. 
            // Da kein OR in dem Ausdruck sein kann; ersetzen wir den Ausdruck Periode.XXX wird ja mehrfach verwendet (Buchungsbereich, Periode und PeriodeSV) vorher mit einem immer richtigen Periode.
            entityExpression = PeriodeVisitor.Replace(entityExpression);

            //Erzeugt einen Ausdruck, der alle Dto-Eigenschaften einliest, die im Where verwendet werden.
            entityExpression = Telrovik.BusinessLogicLayer.BusinessBaseObjects.AllParentsVisitor.Visit(entityExpression);
            // The planning-status date conversion runs again on the mapped entity expression.
            if (AssemblyUtils.Implements<Telrovik.DataModels.Controlling.Finanzcontrolling.Planungsbuchung>(typeof(TEntity)))
            {
                entityExpression = PlanstandDatumExpressionVisitor.Convert(entityExpression);
            }


            #endregion

            //Replace find all types in entityExpression that are assignable from TTarget with TEntity
            entityExpression = (Expression<Func<TEntity, bool>>)new Telrovik.Utils.Linq.ReplaceTypeVisitor(typeof(TTarget), typeof(TEntity)).Visit(entityExpression);

            // The caller's pre-filter is ANDed in before the query is built, so it also applies to
            // the cancellation lookups that reuse entityExpression.
            if (preExpression != null)
                entityExpression = LinqKit.PredicateBuilder.And(preExpression, entityExpression);
            // auto generated Condition


            IQueryable<TEntity> conditionExpressionWithAutoGenerated;
            IQueryable<TEntity> onlyUserConditionExpression;
            IQueryable<TEntity> onlyStornoConditionExpressionWithAutoGenerated;

            #region Replace OTA-public Controlling.Buchung.StorniertId
            if (repo is BuchungRepository<TEntity>)
            {
                var buchungRepo = (BuchungRepository<TEntity>)(object)repo;
                conditionExpressionWithAutoGenerated = buchungRepo.WhereWithAutoGenerated(entityExpression, DeletedScope.Include);
                onlyUserConditionExpression = buchungRepo.Where(entityExpression, DeletedScope.Include);
                // Every entry that cancels another one, identified by StorniertId being set.
                onlyStornoConditionExpressionWithAutoGenerated = buchungRepo.Where(s => s.StorniertId.HasValue, DeletedScope.Include);
            }
            else
            {
                conditionExpressionWithAutoGenerated = repo.WhereOfType<TEntity>(entityExpression, DeletedScope.Include).AsDbQuery();
                onlyUserConditionExpression = conditionExpressionWithAutoGenerated;

                onlyStornoConditionExpressionWithAutoGenerated = repo.WhereOfType<TEntity>(s => s.StorniertId.HasValue, DeletedScope.Include);
            }

            #endregion

            // IQueryable is covariant, so this holds when TEntity is Planungsbuchung or derives
            // from it.
            if (conditionExpressionWithAutoGenerated is IQueryable<Planungsbuchung> && excludeDeletedItems)
            {
                // Inside scope takes only cancellation entries that also match the search.
                // Otherwise it takes every cancellation entry, with permission checks bypassed.
                var existsQuery = stornoScopeInside
                                      ? onlyStornoConditionExpressionWithAutoGenerated.Where(entityExpression)
                                      : repo.AllWithoutPermissions(DeletedScope.Include).Where(s => s.StorniertId.HasValue);

                // Example: entry 10 is cancelled by entry 11, whose StorniertId is 10. Entry 10 is
                // dropped because 11 exists, and entry 11 is dropped because its StorniertId has a
                // value.
                conditionExpressionWithAutoGenerated = conditionExpressionWithAutoGenerated.Where(e => !existsQuery.Any(s => s.StorniertId == e.Id) && !e.StorniertId.HasValue);
            }

            // The limit applies after the exclusion filter but before the cancellation union
            // below, so the final array can hold more than count items.
            if (count > 0)
                conditionExpressionWithAutoGenerated = conditionExpressionWithAutoGenerated.Take(count);

            TTarget[] list;
            try
            {
                // Projects to TTarget and materializes. A timeout here or in the union queries is
                // handled by the catch below.
                list = conditionExpressionWithAutoGenerated.ToList<TTarget>().AsDbQuery().ToArray();
                // When cancelled entries are kept, the cancellation entries pointing at
                // user-matched entries are added to the results.
                if (conditionExpressionWithAutoGenerated is IQueryable<Planungsbuchung> && excludeDeletedItems == false)
                {
                    var dbQueryWithoutAutoGenerated = onlyUserConditionExpression.AsDbQuery();
                    if (stornoScopeInside)
                    {
                        // Cancellation entries must also satisfy the search expression themselves.
                        list = list.Union(onlyStornoConditionExpressionWithAutoGenerated.Where(s => dbQueryWithoutAutoGenerated.Any(e => e.Id == s.StorniertId)).Where(entityExpression).ToList<TTarget>().AsDbQuery().ToArray()).ToArray();
                    }
                    else
                    {
                        // Any cancellation entry whose target matched is added, whether or not it
                        // matches the search itself.
                        list = list.Union(onlyStornoConditionExpressionWithAutoGenerated.Where(s => dbQueryWithoutAutoGenerated.Any(e => e.Id == s.StorniertId)).ToList<TTarget>().AsDbQuery().ToArray()).ToArray();
                    }
                }
            }
            catch (EntityCommandExecutionException e) when (e.InnerException is SqlException sqlEx && sqlEx.Number == -2)
            {
                // SqlException number -2 is the client-side command timeout. It is reported as an
                // argument error asking for narrower criteria.
                throw new ArgumentException("Für die Suchkriterien konnten nicht innerhalb einer bestimmten Zeit alle Suchergebnisse abgefragt werden. Bitte schränken Sie die Kritierien stärker ein.");
            }

            // Permission functions are built once for the current person and then called
            // concurrently from the parallel loop.
            var isWritable = PermissionHelper.GetReadableDtoIsWritableFunc<TTarget>(repo.CurrentPerson);
            var isDeletable = PermissionHelper.GetReadableDtoIsDeletableFunc<TTarget>(repo.CurrentPerson);
            Parallel.ForEach(list, buchungDto =>
            {
                // Year-result entries keep their existing IsWritable and IsDeletable values.
                if (!buchungDto.Flags.HasFlag(BuchungFlags.Jahresergebnis))
                {
                    buchungDto.IsWritable = isWritable(buchungDto);
                    buchungDto.IsDeletable = isDeletable(buchungDto);
                }
            });
            return list;
        }

        /// <summary>
        /// Turns a list DTO into a filter id. Null or IAnyObject gives null, IEmptyObject gives
        /// EmptyId, INonEmptyObject gives NonEmptyId, and a MinimalDto gives its Id. Anything else
        /// gives null. The checks run in this order, so the marker interfaces win over a MinimalDto
        /// Id.
        /// </summary>
        internal static int? ToId<T>(T input) where T : BusinessBaseObjectListDto
        {
            if (input == null || input is IAnyObject) return null;
            if (input is IEmptyObject)
                return EmptyId;
            if (input is INonEmptyObject)
                return NonEmptyId;

            var obj = input as MinimalDto;
            return obj != null ? obj.Id : null;
        }

        /// <summary>
        /// Accepts 1 through 12; for example 0 or 13 throws ArgumentOutOfRangeException carrying
        /// paramName.
        /// </summary>
        internal static void CheckMonth(int month, string paramName)
        {
            if (month < 1 || month > 12)
                throw new ArgumentOutOfRangeException(paramName, "Die angegebene Zahl ist keine gültige Monatszahl (zwischen 1 und 12).");
        }
    }
}
