/*
 * Searches plan, forecast and actual bookings with a serialized query and returns them as DTOs
 * with the available reports attached. The public GetBuchungen checks the Controlling license.
 * GetMatchingBuchungen then uses the query's target DTO type to choose an ordered set of
 * per-source fetch delegates. TakeBuchungen runs those delegates in order, giving each the part of
 * the requested count still unfilled, so earlier sources take precedence. GetBuchungen excludes
 * whatever subclass artikelTypes lists for the entity, while GetArtikelbuchung queries an article
 * subclass directly.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Shared;
using Serialize.Linq.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    public partial class BuchungManager : ObjectManager<BuchungManager>, IDisposable
    {
        /// <summary>
        /// Matches T against the three booking types by exact type, so a further subclass of one of
        /// them is not matched and also throws ArgumentOutOfRangeException.
        /// </summary>
        private BuchungRepository<T> GetRepository<T>() where T : Buchung, new()
        {
            if (typeof(T) == typeof(Planbuchung))
                return planbuchungRepository as BuchungRepository<T>;
            if (typeof(T) == typeof(Forecastbuchung))
                return forecastbuchungRepository as BuchungRepository<T>;
            else if (typeof(T) == typeof(Istbuchung))
                return istbuchungRepository as BuchungRepository<T>;
            else
                throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Uses the same exact-type dispatch as GetRepository, but returns the permissive
        /// repository fields; any other T throws.
        /// </summary>
        private Repository.PermissiveRepository<T> GetPermissiveRepository<T>() where T : Buchung, new()
        {
            if (typeof(T) == typeof(Planbuchung))
                return permissivePlanbuchungRepository as Repository.PermissiveRepository<T>;
            if (typeof(T) == typeof(Forecastbuchung))
                return permissiveForecastbuchungRepository as Repository.PermissiveRepository<T>;
            if (typeof(T) == typeof(Istbuchung))
                return permissiveIstbuchungRepository as Repository.PermissiveRepository<T>;
            else
                throw new ArgumentOutOfRangeException();
        }

        public ListDto<BuchungDto> GetBuchungen(ExpressionNode expression, int count, bool excludeDeletedItems = false, bool stornoScopeInside = false)
        {
            // The license check runs before any query is issued.
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Controlling));

            var buchungVms = new ListDto<BuchungDto>(GetMatchingBuchungen(expression, count, excludeDeletedItems, stornoScopeInside).ToList());
            // The offered reports are those for the base Buchung type, whichever DTO type the
            // query targeted.
            buchungVms.Reports = Manager<Reporting.ReportManager>.Instance.GetAvailableReports(typeof(Buchung), withEntityEmbeddeds: true).ToList();
            return buchungVms;
        }

        private IEnumerable<BuchungDto> GetMatchingBuchungen(ExpressionNode expression, int count, bool excludeDeletedItems, bool stornoScopeInside)
        {
            // The target is the first generic argument of the expression's type. A null expression
            // gives a null name, which matches no branch and ends in the exception below.
            var targetTypeName = expression?.Type.GenericArguments.First().Name;
            if (targetTypeName == typeof(PlanbuchungDto).FullName)
            {
                // Order matters here: plan base bookings fill the count first, and article plan
                // bookings only get whatever remains.
                return TakeBuchungen(count, expression, excludeDeletedItems, stornoScopeInside,
                        this.GetBuchungen<Planbuchung, PlanbuchungDto>,
                        this.GetArtikelbuchung<Planbuchung, Artikelplanbuchung, ArtikelplanbuchungDto>);
            }
            else if (targetTypeName == typeof(ArtikelplanbuchungDto).FullName)
            {
                return TakeBuchungen(count, expression, excludeDeletedItems, stornoScopeInside,
                        this.GetArtikelbuchung<Planbuchung, Artikelplanbuchung, ArtikelplanbuchungDto>);
            }
            else if (targetTypeName == typeof(ForecastbuchungDto).FullName)
            {
                return TakeBuchungen(count, expression, excludeDeletedItems, stornoScopeInside,
                        this.GetBuchungen<Forecastbuchung, ForecastbuchungDto>,
                        this.GetArtikelbuchung<Forecastbuchung, Artikelforecastbuchung, ArtikelforecastbuchungDto>);
            }
            else if (targetTypeName == typeof(ArtikelforecastbuchungDto).FullName)
            {
                return TakeBuchungen(count, expression, excludeDeletedItems, stornoScopeInside,
                        this.GetArtikelbuchung<Forecastbuchung, Artikelforecastbuchung, ArtikelforecastbuchungDto>);
            }
            else if (targetTypeName == typeof(IstbuchungDto).FullName)
            {
                return TakeBuchungen(count, expression, excludeDeletedItems, stornoScopeInside,
                        this.GetBuchungen<Istbuchung, IstbuchungDto>);
            }
            else if (targetTypeName == typeof(PlanungsbuchungDto).FullName)
            {
                // A combined planning query spans the plan and forecast sources but leaves out
                // actual bookings.
                return TakeBuchungen(count, expression, excludeDeletedItems, stornoScopeInside,
                        this.GetBuchungen<Planbuchung, PlanbuchungDto>,
                        this.GetArtikelbuchung<Planbuchung, Artikelplanbuchung, ArtikelplanbuchungDto>,
                        this.GetBuchungen<Forecastbuchung, ForecastbuchungDto>,
                        this.GetArtikelbuchung<Forecastbuchung, Artikelforecastbuchung, ArtikelforecastbuchungDto>);
            }
            else if (targetTypeName == typeof(BuchungDto).FullName)
            {
                // The general booking type queries all five sources, in this order.
                return this.TakeBuchungen(count, expression, excludeDeletedItems, stornoScopeInside,
                        this.GetBuchungen<Planbuchung, PlanbuchungDto>,
                        this.GetArtikelbuchung<Planbuchung, Artikelplanbuchung, ArtikelplanbuchungDto>,
                        this.GetBuchungen<Forecastbuchung, ForecastbuchungDto>,
                        this.GetArtikelbuchung<Forecastbuchung, Artikelforecastbuchung, ArtikelforecastbuchungDto>,
                        this.GetBuchungen<Istbuchung, IstbuchungDto>);
            }
            else
            {
                // This is reached for any unrecognised or null target type name.
                throw new ArgumentOutOfRangeException("Für den angeforderten Typ '" + targetTypeName + "' wurden keine Suchergebnisse gefunden.");
            }
        }

        /// <summary>
        /// Fills up to count results across the sources in order. A negative count queries every
        /// source with that same negative count and keeps all results, and a count of zero returns
        /// an empty list.
        /// </summary>
        private IEnumerable<BuchungDto> TakeBuchungen(int count, ExpressionNode expression, bool excludeDeletedItems, bool stornoScopeInside, params Func<ExpressionNode, int, bool, bool, IEnumerable<BuchungDto>>[] buchungLists)
        {
            int remainingCount = count;
            var allBuchungen = new List<BuchungDto>();

            foreach (var list in buchungLists)
            {
                if (remainingCount > 0)
                {
                    // Materialized so the result count can be subtracted without running the query
                    // twice. Example: with count 10, the first source returns 7, so the second is
                    // asked for 3. Once remainingCount reaches zero or below, later sources are
                    // skipped.
                    var matchingVms = list(expression, remainingCount, excludeDeletedItems, stornoScopeInside).ToArray();
                    remainingCount -= matchingVms.Count();
                    allBuchungen.AddRange(matchingVms);
                }
                else if (count < 0)
                {
                    allBuchungen.AddRange(list(expression, count, excludeDeletedItems, stornoScopeInside).ToArray());
                }
            }

            return allBuchungen;
        }

        private IEnumerable<TTarget> GetBuchungen<TRepository, TTarget>(ExpressionNode expression, int count, bool excludeDeletedItems, bool stornoScopeInside)
            where TRepository : Buchung, new()
            where TTarget : BuchungDto
        {
            // A null filter means no extra restriction is passed on, which is the case when
            // artikelTypes has no entry for TRepository.
            Expression<Func<TRepository, bool>> filter = null;
            if (artikelTypes.TryGetValue(typeof(TRepository), out var subclassType))
            {
                var parameter = Expression.Parameter(typeof(TRepository));
                // Builds x => !(x is subclassType), so rows of the listed subclass are left to
                // GetArtikelbuchung and are not returned twice when both delegates run.
                filter = Expression.Lambda<Func<TRepository, bool>>(Expression.Not(Expression.TypeIs(parameter, subclassType)), parameter);
            }

            // Entity and repository type are the same here, and the subclass filter, if any,
            // narrows the result.
            return GetBuchungen<TRepository, TRepository, TTarget>(expression, filter, count, excludeDeletedItems, stornoScopeInside);
        }

        private IEnumerable<TTarget> GetArtikelbuchung<TRepository, TEntity, TTarget>(ExpressionNode expression, int count, bool excludeDeletedItems, bool stornoScopeInside)
            where TRepository : Buchung, new()
            where TEntity : TRepository, IArtikelbuchung, new()
            where TTarget : BuchungDto
        {
            // Querying TEntity already narrows results to the article subclass, so no filter is
            // passed.
            return GetBuchungen<TRepository, TEntity, TTarget>(expression, null, count, excludeDeletedItems, stornoScopeInside);
        }
    }
}
