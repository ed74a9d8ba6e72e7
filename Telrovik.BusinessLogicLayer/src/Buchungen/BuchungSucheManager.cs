/*
 * Searches plan, forecast and actual bookings and their article variants with a serialized
 * predicate written against a DTO type, and returns the matching DTOs together with lookup lists.
 * The DTO type named in the predicate selects a chain of per-type searchers, and TakeBuchungen
 * runs them in order, passing on whatever is left of the requested count. Each searcher rewrites
 * the DTO predicate into an entity predicate, queries the repository for that entity type, and
 * handles cancelled entries. It then sets write and delete flags on every result in parallel.
 * artikelTypes, built once in the constructor, lets a plain search leave article subtypes to the
 * article searcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper.Extensions.ExpressionMapping;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Common;
using Telrovik.DataAccessLayer;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;
using Serialize.Linq.Nodes;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    using BusinessObjects.Controlling.Finanzcontrolling.Artikel;
    using BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
    using DataModels.Controlling.Finanzcontrolling;
    using Telrovik.DataAccessLayer.Helpers;
    using Telrovik.Shared;
    using Telrovik.Utils;
    using Telrovik.Utils.Linq;
    using LinqKit;

    [RequiredModule(LicenseModule.Controlling)]
    public class BuchungSucheManager : ObjectManager<BuchungSucheManager>
    {
        /// <summary>
        /// GetRepository picks among these three fields by the entity type it is asked for.
        /// </summary>
        private readonly DataRepository<Planbuchung> planbuchungRepository;
        private readonly DataRepository<Forecastbuchung> forecastbuchungRepository;
        private readonly DataRepository<Istbuchung> istbuchungRepository;
        /// <summary>
        /// Maps a booking base type to the article subtype that derives directly from it.
        /// </summary>
        private readonly IDictionary<Type, Type> artikelTypes;

        public BuchungSucheManager(
            DataRepository<Planbuchung> planbuchungRepository,
            DataRepository<Forecastbuchung> forecastbuchungRepository,
            DataRepository<Istbuchung> istbuchungRepository) :
                base()
        {
            // Keys each type in the Buchung assembly that is both a Buchung and an IArtikelbuchung
            // by its direct base type; ToDictionary throws if two such types share a base type.
            this.artikelTypes = typeof(Buchung).Assembly.GetTypes().Where(t => typeof(Buchung).IsAssignableFrom(t) && typeof(IArtikelbuchung).IsAssignableFrom(t)).ToDictionary(t => t.BaseType, t => t);

            this.planbuchungRepository = planbuchungRepository;
            this.forecastbuchungRepository = forecastbuchungRepository;
            this.istbuchungRepository = istbuchungRepository;
        }

        /// <summary>
        /// A positive count caps the total across all searched types. Zero returns no bookings,
        /// because TakeBuchungen stops before the first searcher. A negative count returns every
        /// match, since each searcher is then called without a limit.
        /// </summary>
        public BuchungSucheListDto SearchBuchungen(ExpressionNode expression, int count, bool excludeDeletedItems = false)
        {
            // Computed once and used in the Kostenarten filter, so cost types flagged
            // ZentralePlanung appear only for persons holding that function.
            var currentPersonHasZentralePlanungFunction = planbuchungRepository.CurrentPerson.SatisfiesFunction(Functions.ControllingFunctions.ZentralePlanung);
            var buchungen = this.GetMatchingBuchungen(expression, count, excludeDeletedItems);
            return new BuchungSucheListDto()
            {
                Objects = buchungen,
                Kostenarten = Manager<BusinessBaseObjectManager>.Instance.GetControllingKostenartList(k => currentPersonHasZentralePlanungFunction || !k.ZentralePlanung),
                Kostenstellen = Manager<BusinessBaseObjectManager>.Instance.GetKostenstelleList().ToArray(),
                Kostenträger = Manager<BusinessBaseObjectManager>.Instance.GetKostenträgerList().ToArray(),
                Projekte = Manager<BusinessBaseObjectManager>.Instance.GetProjektList().ToArray(),
                Artikel = ArtikelManager.Instance.GetArtikel().ToArray(),
                AllowImportbuchungFullEdit = Telrovik.Utils.Settings.SettingsProvider<DataModels.Controlling.Settings>.Default.AllowImportbuchungFullEdit
            };
        }
        
        private IEnumerable<BuchungDto> GetMatchingBuchungen(ExpressionNode expression, int count, bool excludeDeletedItems)
        {
            // A null expression leaves typeName null, matches no branch and ends in the exception
            // at the bottom; the serialized Name must hold the full type name to match FullName.
            var typeName = expression?.Type.GenericArguments.First().Name;

            // The plain search runs before the article search, so with a tight count the plain
            // bookings fill the result first.
            if (typeName == typeof(PlanbuchungDto).FullName)
            {
                return this.TakeBuchungen(count, expression, excludeDeletedItems,
                    SearchBuchungen<Planbuchung, PlanbuchungDto>,
                    SearchArtikelbuchung<Planbuchung, Artikelplanbuchung, ArtikelplanbuchungDto>);
            }

            if (typeName == typeof(ArtikelplanbuchungDto).FullName)
            {
                return this.TakeBuchungen(count, expression, excludeDeletedItems,
                    SearchArtikelbuchung<Planbuchung, Artikelplanbuchung, ArtikelplanbuchungDto>);
            }

            if (typeName == typeof(ForecastbuchungDto).FullName)
            {
                return this.TakeBuchungen(count, expression, excludeDeletedItems,
                    SearchBuchungen<Forecastbuchung, ForecastbuchungDto>,
                    SearchArtikelbuchung<Forecastbuchung, Artikelforecastbuchung, ArtikelforecastbuchungDto>);
            }

            if (typeName == typeof(ArtikelforecastbuchungDto).FullName)
            {
                return this.TakeBuchungen(count, expression, excludeDeletedItems,
                    SearchArtikelbuchung<Forecastbuchung, Artikelforecastbuchung, ArtikelforecastbuchungDto>);
            }

            // Actual bookings have only the plain search here.
            if (typeName == typeof(IstbuchungDto).FullName)
            {
                return this.TakeBuchungen(count, expression, excludeDeletedItems,
                    SearchBuchungen<Istbuchung, IstbuchungDto>);
            }

            // The shared planning DTO covers plan and forecast bookings, including the article
            // variants, but not actual bookings.
            if (typeName == typeof(PlanungsbuchungDto).FullName)
            {
                return this.TakeBuchungen(count, expression, excludeDeletedItems,
                    SearchBuchungen<Planbuchung, PlanbuchungDto>,
                    SearchArtikelbuchung<Planbuchung, Artikelplanbuchung, ArtikelplanbuchungDto>,
                    SearchBuchungen<Forecastbuchung, ForecastbuchungDto>,
                    SearchArtikelbuchung<Forecastbuchung, Artikelforecastbuchung, ArtikelforecastbuchungDto>);
            }

            // The base DTO searches all five sources in this order.
            if (typeName == typeof(BuchungDto).FullName)
            {
                return this.TakeBuchungen(count, expression, excludeDeletedItems,
                    SearchBuchungen<Planbuchung, PlanbuchungDto>,
                    SearchArtikelbuchung<Planbuchung, Artikelplanbuchung, ArtikelplanbuchungDto>,
                    SearchBuchungen<Forecastbuchung, ForecastbuchungDto>,
                    SearchArtikelbuchung<Forecastbuchung, Artikelforecastbuchung, ArtikelforecastbuchungDto>,
                    SearchBuchungen<Istbuchung, IstbuchungDto>);
            }

            throw new ArgumentOutOfRangeException($"Für den angeforderten Typ '{typeName}' wurden keine Suchergebnisse gefunden.");
        }

        /// <summary>
        /// Example: count 10, the first searcher returns 6, and the second is asked for at most 4;
        /// once the remainder reaches 0 the loop stops.
        /// </summary>
        private IEnumerable<BuchungDto> TakeBuchungen(int count, 
            ExpressionNode expression, 
            bool excludeDeletedItems, 
            params Func<ExpressionNode, int, bool, IEnumerable<BuchungDto>>[] buchungLists)
        {
            int remainingCount = count;
            var buchungen = new List<BuchungDto>();
            foreach (var buchungList in buchungLists)
            {
                if (remainingCount > 0)
                {
                    // ToArray materializes the results so the count can be subtracted.
                    var currentBuchungsList = buchungList(expression, remainingCount, excludeDeletedItems).ToArray();
                    remainingCount = remainingCount - currentBuchungsList.Count();
                    buchungen.AddRange(currentBuchungsList);
                }
                else
                {
                    if (count >= 0)
                    {
                        break;
                    }

                    // Only reached for a negative count, which is passed through unchanged so each
                    // searcher applies no Take.
                    buchungen.AddRange(buchungList(expression, count, excludeDeletedItems).ToArray());
                }
            }
            
            return buchungen;
        }

        private IEnumerable<TTarget> SearchBuchungen<TRepository, TTarget>(ExpressionNode expression, int count, bool excludeDeletedItems)
            where TTarget : BuchungDto where TRepository : Buchung
        {
            // Stays null when TRepository has no article subtype, so no type filter is added.
            Expression<Func<TRepository, bool>> preExpression = null;
            if (artikelTypes.TryGetValue(typeof(TRepository), out Type artikelbuchungType))
            {
                // Builds x => !(x is ArticleSubtype), which keeps article rows out of the plain
                // search.
                var source = Expression.Parameter(typeof(TRepository));
                preExpression = Expression.Lambda<Func<TRepository, bool>>(
                    Expression.Not(Expression.TypeIs(source, artikelbuchungType)), source);
            }

            // Plain searches query the repository type itself as the entity type.
            return this.SearchBuchungen<TRepository, TRepository, TTarget>(expression, preExpression, count, excludeDeletedItems);
        }

        private IEnumerable<TTarget> SearchArtikelbuchung<TRepository, TEntity, TTarget>(ExpressionNode expression, int count, bool excludeDeletedItems)
            where TTarget : BuchungDto where TEntity : TRepository, IArtikelbuchung where TRepository : Buchung
        {
            // No pre-filter is needed, because WhereOfType already restricts the query to TEntity.
            return this.SearchBuchungen<TRepository, TEntity, TTarget>(expression, null, count, excludeDeletedItems);
        }

        private IEnumerable<TTarget> SearchBuchungen<TRepository, TEntity, TTarget>(ExpressionNode expression,
            Expression<Func<TEntity, bool>> preExpression, int count, bool excludeDeletedItems)
            where TTarget : BuchungDto where TEntity : TRepository where TRepository : Buchung
        {
            // Reached directly from TakeBuchungen, so the null check is repeated here.
            if (expression == null)
            {
                throw new ArgumentException("Es wurde kein Suchausdruck übergeben", nameof(expression));
            }

            var repository = this.GetRepository<TRepository>();
            // Resolves the DTO type the predicate was written against by looking up its name in
            // the Dto assembly.
            var entityType = typeof(Dto).Assembly.GetType(expression.Type.GenericArguments.First().Name);

            // Rebinds the lambda from that DTO type to TTarget so it can be mapped to the entity.
            var tExpression = (Expression<Func<TTarget, bool>>)ExpressionTransformer.Transform((LambdaExpression)expression.ToExpression(), entityType, typeof(TTarget));
            // A predicate over the shared planning DTO still references PlanungsbuchungDto, so
            // those references are switched to the concrete TTarget before mapping.
            if (AssemblyUtils.Implements<Planungsbuchung>(typeof(TEntity)))
            {
                tExpression = (Expression<Func<TTarget, bool>>)(new ReplaceTypeVisitor(typeof(PlanungsbuchungDto), typeof(TTarget))).Visit(tExpression);
            }

            // AutoMapper expression mapping translates member accesses on TTarget into the
            // entity's members.
            var entityExpression = this.Mapper.MapExpression<Expression<Func<TEntity, bool>>>(tExpression);

            // Apply generic back cast
            entityExpression = (Expression<Func<TEntity, bool>>)((new ReplaceTypeVisitor(typeof(TTarget), typeof(TEntity))).Visit(entityExpression));

            if (preExpression != null)
            {
                // The subtype exclusion is combined with the mapped predicate using And.
                entityExpression = preExpression.And(entityExpression);
            }

            IQueryable<TEntity> query;

            // Get deleted entries. Because they can match the search this is needed
            IQueryable<TEntity> backwardCheckQuery;
            // Uses Where when the repository is typed exactly for TEntity, and otherwise filters
            // to the subtype with WhereOfType.
            if (repository is DataRepository<TEntity> typedRepo)
            {
                query = typedRepo.Where(entityExpression).AsDbQuery();
                // Bookings with StorniertId set are the entries that point at another booking.
                backwardCheckQuery = typedRepo.Where(s => s.StorniertId.HasValue);
            }
            else
            {
                query = repository.WhereOfType<TEntity>(entityExpression).AsDbQuery();
                backwardCheckQuery = repository.WhereOfType<TEntity>(s => s.StorniertId.HasValue);
            }

            // Drops any booking referenced by some StorniertId, and any booking that has a
            // StorniertId itself. The lookup uses AllWithoutPermissions, so references the user
            // cannot read still count.
            if (query is IQueryable<Planungsbuchung> && excludeDeletedItems)
            {
                var existsQuery = repository.AllWithoutPermissions().Where(s => s.StorniertId.HasValue);
                query = query.Where(e => !existsQuery.Any(s => s.StorniertId == e.Id) && !e.StorniertId.HasValue);
            }

            // A count of zero or less applies no limit.
            if (count > 0)
            {
                query = query.Take(count);
            }

            TTarget[] resultedBuchungDtos;
            try
            {
                resultedBuchungDtos = query.ToList<TTarget>().AsDbQuery().ToArray();

                // When deleted items are kept, the entries whose StorniertId points to a found
                // booking are added, even if they do not match the predicate. They come on top of
                // the count limit.
                if (query is IQueryable<Planungsbuchung> && !excludeDeletedItems)
                {
                    var deletedBuchungen = backwardCheckQuery.Where(s => query.Any(e => e.Id == s.StorniertId));
                    var resultedDeletedBuchungDtos = deletedBuchungen.ToList<TTarget>().AsDbQuery().ToArray();

                    resultedBuchungDtos = resultedBuchungDtos.Union(resultedDeletedBuchungDtos).ToArray();
                }
            }
            catch (System.Data.Entity.Core.EntityCommandExecutionException sqlEx) when (sqlEx.InnerException is SqlException innerSqlEx && innerSqlEx.Number == -2) // innerSqlEx.Number == -2 = TimeoutException
            {
                // SQL error -2 is a command timeout and is rethrown with a user-facing hint to
                // narrow the criteria; all other failures propagate unchanged.
                throw new ArgumentException("Für die Suchkriterien konnten nicht innerhalb einer bestimmten Zeit alle Suchergebnisse abgefragt werden. Bitte schränken Sie die Kritierien stärker ein.");
            }
            
            // Separate parallel task because of permission (performance) checks
            var isWritable = PermissionHelper.GetReadableDtoIsWritableFunc<TTarget>(repository.CurrentPerson);
            // Both checks are built once per call and then invoked concurrently, so they must
            // tolerate parallel use.
            var isDeletable = PermissionHelper.GetReadableDtoIsDeletableFunc<TTarget>(repository.CurrentPerson);
            // Each DTO is written by only one iteration, so the flag assignments do not overlap.
            Parallel.ForEach(resultedBuchungDtos, buchungDto =>
            {
                buchungDto.IsWritable = isWritable(buchungDto);
                buchungDto.IsDeletable = isDeletable(buchungDto);
            });

            return resultedBuchungDtos;
        }

        private DataRepository<T> GetRepository<T>() where T : Buchung
        {
            // Returns the first injected repository that is a DataRepository<T>, and throws when
            // none fits.
            return new PermissiveRepository[] { this.planbuchungRepository, this.forecastbuchungRepository, this.istbuchungRepository }.Where(r => r is DataRepository<T>).Cast<DataRepository<T>>().FirstOrDefault() ?? throw new ArgumentOutOfRangeException();
        }
    }
}
