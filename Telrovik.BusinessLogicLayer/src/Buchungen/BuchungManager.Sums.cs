using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using AutoMapper.Extensions.ExpressionMapping;
using DelegateDecompiler;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Buchungen.Overview;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Shared;
using Telrovik.Utils;
using Telrovik.Utils.Linq;
using LinqKit;
using Serialize.Linq.Nodes;
namespace Telrovik.BusinessLogicLayer.Buchungen
{
    public partial class BuchungManager : ObjectManager<BuchungManager>, IDisposable
    {
        /// <summary>
        /// Berechnet die Summen der Buchungen anhand der 
        /// angegebenen Gruppe und des angegebenen Filters.
        /// </summary>
        /// <param name="basis">Auf diese Daten soll der Filter angewendet werden.</param>
        /// <param name="aGroupType">Gruppierung in die Richtung A</param>
        /// <param name="bGroupType">Gruppierung in die Richtung B</param>
        /// <param name="filterExpression">Ein Ausdruck für den Filter als zu serialisierender Ausdruck</param>
        /// <param name="fromMonth">Von welchem Monat aus werden die Daten entnommen</param>
        /// <param name="untilMonth">Bis zu welchem Monat einschließend die Daten entnommen werden</param>
        /// <returns>Die erstellte Summenliste</returns>
        [RequiredFunction(FunctionConstants.ControllingFunctions.Finanzcontrolling)]
        public ControllingValueCollection GetSums(BasisDto basis,
            BusinessBaseControllingGroupType aGroupType,
            BusinessBaseControllingGroupType bGroupType = BusinessBaseControllingGroupType.None,
            int fromMonth = 1,
            int untilMonth = 12,
            ExpressionNode filterExpression = null)
        {
            void AssertMonthValid(int month, string paramName)
            {
                if (month < 1 || month > 12)
                    throw new ArgumentOutOfRangeException(paramName, "Die angegebene Zahl ist keine gültige Monatszahl (zwischen 1 und 12).");
            }

            //Validate parameters
            if (basis == null)
                throw new ArgumentNullException(nameof(basis));
            if (aGroupType == BusinessBaseControllingGroupType.None)
                throw new ArgumentNullException(nameof(aGroupType), "Es wurde kein Gruppierungstyp angegeben.");
            // Finanzposition is only valid with Kostenart on the other axis, in either direction.
            // Example: (FINANZPOSITION, NONE) and (GESAMTSUMME, FINANZPOSITION) both throw.
            if (aGroupType == BusinessBaseControllingGroupType.Finanzposition && bGroupType != BusinessBaseControllingGroupType.Kostenart ||
                aGroupType != BusinessBaseControllingGroupType.Kostenart && bGroupType == BusinessBaseControllingGroupType.Finanzposition)
                throw new ArgumentException("Eine Gruppierung nach Finanzposition ist nur zusammen mit der Kostenart möglich.", aGroupType == BusinessBaseControllingGroupType.Finanzposition ? nameof(bGroupType) : nameof(aGroupType));
            // Two NONE values are allowed here, because NONE in A was already rejected above.
            if (bGroupType != BusinessBaseControllingGroupType.None && aGroupType == bGroupType)
                throw new ArgumentException("Die beiden Gruppierungstypen dürfen nicht gleich sein.");
            AssertMonthValid(fromMonth, nameof(fromMonth));
            AssertMonthValid(untilMonth, nameof(untilMonth));
            if (fromMonth > untilMonth)
                throw new ArgumentException("Der Startmonat ist später als der Endmonat.");

            bool switched = false;
            
            //If FIRST Group is "Gesamtsumme: X", then just reverse it to "X: Gesamtsumme"
            if (aGroupType == BusinessBaseControllingGroupType.Gesamtsumme)
            {
                // The Gesamtsumme axis moves to B so the overview can treat it as a plain total.
                // The flag makes the result ids and group objects swap back before returning.
                switched = true;
                aGroupType = bGroupType;
                bGroupType = BusinessBaseControllingGroupType.Gesamtsumme;
            }

            DateTime minDate = new DateTime(basis.Year, fromMonth, 1);
            // This is the first day of the last month. The exclusive upper bound is built by
            // adding one month to it when filtering.
            DateTime maxDate = new DateTime(basis.Year, untilMonth, 1);

            IControllingOverview overview;

            IQueryable<Buchung> query = null;
            bool isFrozenData = false;
            switch (basis.Type)
            {
                case BasisDto.BasisType.Plan:
                    {
                        // The frozen flag is read from the repository cache state and is passed
                        // through unchanged in the result.
                        isFrozenData = planbuchungRepository.CacheIsFrozen;
                        query = FilterBuchungenFor<Planbuchung, PlanbuchungDto>(planbuchungRepository);
                    }
                    break;
                case BasisDto.BasisType.Forecast:
                    {
                        isFrozenData = forecastbuchungRepository.CacheIsFrozen;
                        query = FilterBuchungenFor<Forecastbuchung, ForecastbuchungDto>(forecastbuchungRepository);
                    }
                    break;
                case BasisDto.BasisType.Ist:
                    {
                        isFrozenData = istbuchungRepository.CacheIsFrozen;
                        query = FilterBuchungenFor<Istbuchung, IstbuchungDto>(istbuchungRepository);
                    }
                    break;
                default:
                    // Any other basis type is rejected before query building. The second switch
                    // below repeats this check.
                    throw new ArgumentOutOfRangeException(nameof(basis.Type));
            }

            //If Finanzposition is used, then Kostenart must also be present etc.
            if (aGroupType == BusinessBaseControllingGroupType.Finanzposition || bGroupType == BusinessBaseControllingGroupType.Finanzposition)
            {
                // Overwrites any earlier switch. The checks above only allow Finanzposition
                // together with Kostenart, so a Gesamtsumme switch cannot reach this branch. With
                // Finanzposition in A, the group types are swapped here as above, and the ids are
                // swapped back afterwards in the same way.
                switched = aGroupType == BusinessBaseControllingGroupType.Finanzposition;
                if (switched)
                    (aGroupType, bGroupType) = (bGroupType, aGroupType);

                // Loads last year's bookings, because the Finanzposition overview compares against
                // the previous year's data. Planung is compared with forecasts, and every other
                // basis with actuals.
                BuchungCacheContainer threeLayerContainer = CacheContainer(true, BaseObjectContainer, item => item.Periode.Year == basis.Year - 1); //-1 because we need to query data of last year 
                IQueryable<Buchung> diffQuery;
                if (basis.Type == BasisDto.BasisType.Plan)
                    diffQuery = threeLayerContainer.AllForecastbuchungen(null);
                else
                    diffQuery = threeLayerContainer.AllIstbuchungen(null);

                overview = GetFinanzOverview(fromMonth, untilMonth, diffQuery);
            }
            else
            {
                overview = CreateControllingOverview(aGroupType, bGroupType, fromMonth, untilMonth);
            }

            ControllingColumnValue[] list;
            switch (basis.Type)
            {
                case BasisDto.BasisType.Plan:
                    // The cast succeeds because the first switch created the query for the same
                    // basis type.
                    list = overview.GetSums((IQueryable<Planbuchung>)query).ToArray();
                    break;
                case BasisDto.BasisType.Forecast:
                    list = overview.GetSums((IQueryable<Forecastbuchung>)query).ToArray();
                    break;
                case BasisDto.BasisType.Ist:
                    list = overview.GetSums((IQueryable<Istbuchung>)query).ToArray();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(basis.Type));
            }

            //If the groups were switched above, then switch them back.
            if (switched)
            {
                // Restores the caller's axis order, so that AGroupId again refers to the original
                // A grouping type.
                foreach (ControllingColumnValue val in list)
                {
                    int? tmp = val.AGroupId;
                    val.AGroupId = val.BGroupId;
                    val.BGroupId = tmp;
                }
            }

            return new ControllingValueCollection
            {
                AGroupObjects = MapGroup(switched ? bGroupType : aGroupType, e => e.AGroupId),
                BGroupObjects = MapGroup(switched ? aGroupType : bGroupType, e => e.BGroupId),
                Values = list,
                IsFrozenData = isFrozenData
            };

            // The cache holds the amounts per base objects and month only; a filter on other fields
            // is answered by the database.
            IQueryable<Buchung> FilterBuchungenFor<TEntity, TDto>(BuchungRepository<TEntity> repository) where TEntity : Buchung, new() where TDto : BuchungDto
            {
                var where = filterExpression == null ? null : GetDbExpression<TEntity, TDto>(filterExpression);
                var source = where == null || CachePropertyVisitor.HasCachePropertiesOnly(where)
                    ? repository.SumCachedWithAutoGenerated(null, BaseObjectContainer, aGroupType == BusinessBaseControllingGroupType.Finanzposition || bGroupType == BusinessBaseControllingGroupType.Finanzposition)
                    : repository.AllWithAutoGenerated();
                return FilterBuchungen(source, minDate, maxDate, where);
            }

            IEnumerable<BusinessBaseObjectListDto> MapGroup(BusinessBaseControllingGroupType type, Func<ControllingColumnValue, int?> groupId)
            {
                return GetBaseObjects(type, list.Select(groupId).Where(id => id.HasValue).Select(id => id.Value).Distinct().ToArray());
            }
        }

        private Expression<Func<TEntity, bool>> GetDbExpression<TEntity, TDto>(ExpressionNode expression) where TEntity : Buchung where TDto : BuchungDto
        {
            // Resolves the DTO type by the name of the serialized lambda's first generic argument.
            // It is looked up only in the assembly that contains Dto, and an unmatched name yields
            // null.
            Type dtoType = typeof(Dto).Assembly.GetType(expression.Type.GenericArguments.First().Name); //Get the generic argument of the source expression.
            Expression<Func<TDto, bool>> dtoExpression = (Expression<Func<TDto, bool>>)Telrovik.Utils.Linq.ExpressionTransformer.Transform((LambdaExpression)expression.ToExpression(), dtoType, typeof(TDto)); //Cast the given expression to one with the specified generic type. (Dto is replaced with the specific type)

            //Because we cannot determine the actual Type of the generic argument in the Planung/ForecastController 
            //(the reports where called directly from the UI, which has no way of knowing the specific type since both 
            //Forecastbuchung and Planbuchung inherit from PlanungsbuchungDto). So the where clause must be adjusted 
            //here at this place and replaced so an exception is not thrown later
            if (typeof(TEntity) == typeof(Planbuchung) || typeof(TEntity) == typeof(Forecastbuchung))
            {
                //Replace the generic PlanungsbuchungDto with its specialized replacement
                dtoExpression = (Expression<Func<TDto, bool>>)new ReplaceTypeVisitor(typeof(PlanungsbuchungDto), typeof(TDto)).Visit(dtoExpression);

                //Change all Planstand entries to include pretty date formatting
                dtoExpression = PlanstandDatumExpressionVisitor.Convert(dtoExpression);
            }

            // This runs on the DTO expression, before mapping, so it sees DTO members.
            dtoExpression = (Expression<Func<TDto, bool>>)specialBaseObjectVisitor.Visit(dtoExpression);

            // The AutoMapper configuration must have a map between TDto and TEntity, or this
            // mapping throws.
            Expression<Func<TEntity, bool>> dbExpression = Mapper.MapExpression<Expression<Func<TEntity, bool>>>(dtoExpression); //This can transform the expression to the one the DataAccessLayer needs
            
            // Order matters: the type checks left over from mapping are rewritten only after the
            // members have been mapped.
            dbExpression = (Expression<Func<TEntity, bool>>)new ReplaceTypeVisitor(typeof(TDto), typeof(TEntity)).Visit(dbExpression); //Because the above mapping alone isn't enough we have to cast every replaced Type comparison as well
            dbExpression = (Expression<Func<TEntity, bool>>)allParentsVisitor.Visit(dbExpression); //Expand all "AllParents" properties as they cannot be replaced above because they don't exist on the DTO
            // This runs again on the entity expression, because the mapping can bring back
            // Planstand accesses that the DTO-side conversion already handled.
            dbExpression = PlanstandDatumExpressionVisitor.Convert(dbExpression);

            return dbExpression;
        }

        private static IQueryable<T> FilterBuchungen<T>(IQueryable<T> query, DateTime minDate, DateTime maxDate, Expression<Func<T, bool>> @where = null) where T : Buchung
        {
            DateTime minDateYear = new DateTime(minDate.Year, 1, 1);

            // The upper bound is exclusive. Example: untilMonth 3 gives maxDate March 1 and a
            // bound of April 1, so all of March is included.
            DateTime maxDateNextMonth = maxDate.AddMonths(1);
            DateTime maxDateNextYear = new DateTime(maxDate.Year + 1, 1, 1);

            LambdaExpression periodFilter;
            if (Telrovik.Utils.AssemblyUtils.Implements<Planungsbuchung>(typeof(T)))
            {
                // Bookings marked IsEntireYear match if their Periode lies anywhere in the year,
                // regardless of the month range. Other bookings must fall within the months from
                // minDate up to the end of maxDate's month.
                periodFilter = (Expression<Func<Planungsbuchung, bool>>)(b => b.IsEntireYear ? b.Periode >= minDateYear && b.Periode < maxDateNextYear : b.Periode >= minDate && b.Periode < maxDateNextMonth);
            }
            else
            {
                // Non-planning bookings have no IsEntireYear, so the month-range filter is built
                // by hand on the Buchung.Periode getter for the concrete type T.
                ParameterExpression o = Expression.Parameter(typeof(T));
                periodFilter = Expression.Lambda<Func<T, bool>>(Expression.AndAlso(Expression.GreaterThanOrEqual(Expression.Property(o, typeof(Buchung).PI(nameof(Buchung.Periode)).GetMethod), Expression.Constant(minDate)),
                    Expression.LessThan(Expression.Property(o, typeof(Buchung).PI(nameof(Buchung.Periode)).GetMethod), Expression.Constant(maxDateNextMonth))), o);
            }

            // Reuses the caller's parameter so that @where.Body can be combined with the period
            // filter without rebinding its parameter references.
            ParameterExpression parameter = @where?.Parameters.Single() ?? Expression.Parameter(typeof(T));
            // The period lambda is typed on Planungsbuchung or T, so its parameter is replaced
            // with the shared parameter before the bodies are joined.
            Expression filter = new ParameterReplacerVisitor(periodFilter.Parameters.Single(), parameter).Visit(periodFilter.Body);
            if (@where != null)
            {
                filter = Expression.AndAlso(filter, @where.Body);
            }
            Expression<Func<T, bool>> filterExpression = Expression.Lambda<Func<T, bool>>(filter, parameter);
            return query.Where(filterExpression);
        }
    }
}
