/*
 * Narrows an Entity Framework query over entity type T to the rows a given person may read. Static
 * fields, computed once per closed T, cache T's permission handler from PermissionHandlerAttribute
 * (inherited and declared-only variants), whether T implements IResponsible or
 * IAccessListControlled, and T's derived types. AddPermissionFilter builds T's own filters with
 * inheritance, then asks PermissionFilterHelper for each subtype's declared-only filters and
 * merges them behind type tests so subtype rules only touch rows of that subtype. Every finished
 * lambda passes through PermissionCheckerLinqProvider before becoming a Where clause.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Utils;
using Telrovik.DataModels.Controlling.Common;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.Utils.Linq;
using LinqKit;

namespace Telrovik.Repository
{
	internal static class PermissionFilter<T> where T : EntityBase
	{

		/// <summary>
		/// Null when T carries no PermissionHandlerAttribute; the second field looks only at the
		/// attribute declared on T itself.
		/// </summary>
		static readonly IEntityPermissionHandler entityPermissionHandler = GetPermissionHandler(true);
		static readonly IEntityPermissionHandler entityPermissionHandlerDeclared = GetPermissionHandler(false);
		static readonly bool hasResponsible = AssemblyUtils.Implements(typeof(T), typeof(IResponsible));
		/// <summary>
		/// True only when T implements the interface and its direct base type does not.
		/// </summary>
		static readonly bool hasResponsibleDeclared = ImplementsInterfaceDirect<IResponsible>();
		static readonly bool hasAccessControlList = AssemblyUtils.Implements(typeof(T), typeof(IAccessListControlled));
		static readonly bool hasAccessControlListDeclared = ImplementsInterfaceDirect<IAccessListControlled>();

		static readonly PermissionCheckerLinqProvider visitor = new PermissionCheckerLinqProvider();

		/// <summary>
		/// Every type derived from T except T itself; each gets its own declared-only filter in
		/// AddPermissionFilter.
		/// </summary>
		static readonly Type[] subtypes = AssemblyUtils
			.GetTypesDerived(typeof(T), true)
			.Where(t => t != typeof(T))
			.ToArray();

		static private IEntityPermissionHandler GetPermissionHandler(bool inherit)
		{
			var handlerType = GetPermissionHandlerType(typeof(T), inherit);
			// The handler type needs a parameterless constructor for Activator.CreateInstance.
			return handlerType != null ? (IEntityPermissionHandler)Activator.CreateInstance(handlerType) : null;
		}

		static private Type GetPermissionHandlerType(Type entityType, bool inherit)
		{
			var permissionHandterAttribute = entityType.GetCustomAttribute<PermissionHandlerAttribute>(inherit);
			return permissionHandterAttribute?.HandlerType ?? null;
		}

		/// <summary>
		/// Admins get the query unchanged; a null person throws, and so does a person lacking the
		/// read function for T.
		/// </summary>
		public static IQueryable<T> AddPermissionFilter(IQueryable<T> queryable, Person person)
		{
			if (person == null)
			{
				throw new ArgumentNullException(nameof(person), "Cannot build permission filters since person is null");
			}
			if (person.IsAdmin)
			{
				return queryable;
			}
			// Eager-loads the access control list with its persons and groups, but only when T has
			// one.
			if (hasAccessControlList)
			{
				queryable = queryable.Include(nameof(IAccessListControlled.AccessControlList));
				queryable = queryable.Include($@"{nameof(IAccessListControlled.AccessControlList)}.{nameof(AccessControlList.Persons)}");
				queryable = queryable.Include($@"{nameof(IAccessListControlled.AccessControlList)}.{nameof(AccessControlList.Groups)}");
			}
			if (!DataRepository.SatisfiesRequiredFunctions(typeof(T), RequiredFunctionAttribute.AccessType.Read, person, true))
			{
				throw new RequiredFunctionNotSatisfiedException();
			}
			var subresults = GetPermissionFilter(person, true, out var filter, out var andFilter);

			// False means the read function check failed, so an in-memory empty sequence is
			// returned and no database query runs.
			if (subresults == false)
			{
				return new T[0].AsQueryable();
			}

			var subfilters = subtypes.Select(t =>
			{
				var result = PermissionFilterHelper.GetPermissionFilter(t, person, out var subFilter, out var subAndFilter);
				return new
				{
					Type = t,
					Result = result,
					Filter = subFilter,
					AndFilter = subAndFilter
				};
			}).ToArray();
			// True when T has no filter of its own but some subtype has one; subtypes without a
			// filter then still need a bare type test, or the OR of the other subtypes' filters
			// would drop their rows.
			var allEmpty = filter == null && subfilters.Any(f => f.Filter != null);

			foreach (var subfilter in subfilters)
			{
				// Reuses the parameter of the existing filter so new bodies can be joined into the
				// same lambda.
				var param = filter?.Parameters[0] ?? Expression.Parameter(typeof(T));

				// ORs "x is subtype" into filter, keeping all rows of that subtype.
				void AddTypeFilter(ParameterExpression typeParam)
				{
					var expr = Expression.TypeIs(typeParam, subfilter.Type);
					if (filter == null)
					{
						filter = Expression.Lambda<Func<T, bool>>(expr, typeParam);
					}
					else
					{
						var orExpr = Expression.OrElse(filter.Body, expr);
						filter = Expression.Lambda<Func<T, bool>>(orExpr, typeParam);
					}
				}

				// Subtype denied: "!(x is S)" is ANDed into andFilter, so no row of S survives.
				if (subfilter.Result == false)
				{
					var param2 = andFilter?.Parameters[0] ?? Expression.Parameter(typeof(T));
					var expr1 = Expression.Not(Expression.TypeIs(param2, subfilter.Type));
					if (andFilter == null)
					{
						andFilter = Expression.Lambda<Func<T, bool>>(expr1, param2);
					}
					else
					{
						andFilter = Expression.Lambda<Func<T, bool>>(
							Expression.AndAlso(andFilter.Body, expr1),
							andFilter.Parameters
						);
					}
					continue;
				}

				if (subfilter.Result == true)
				{
					if (subfilter.Filter != null)
					{
						var left = Expression.TypeIs(param, subfilter.Type);
						// Rebinds the subtype filter onto param; for subtype S with filter f the
						// result is "old || (x is S && f(x))".
						var subexpr = (Expression<Func<T, bool>>)new ReplaceParameterVisitor(
							subfilter.Filter.Parameters[0],
							param
						).Visit(subfilter.Filter);

						var body = Expression.AndAlso(left, subexpr.Body);
						var expr = filter != null
							? Expression.OrElse(filter.Body, body)
							: body;

						filter = Expression.Lambda<Func<T, bool>>(expr, param);
					}
					else if (allEmpty)
					{
						// add an empty filter because we need to restrict to this subtype
						AddTypeFilter(param);
					}

					// The subtype's required filter becomes its own Where, "!(x is S) || g(x)", so
					// it constrains rows of S only.
					if (subfilter.AndFilter != null)
					{
						var param2 = Expression.Parameter(typeof(T));
						var expr1 = Expression.Not(Expression.TypeIs(param2, subfilter.Type));
						var subexpr = (Expression<Func<T, bool>>)new ReplaceParameterVisitor(
							subfilter.AndFilter.Parameters[0],
							param2
						).Visit(subfilter.AndFilter);

						subexpr = (Expression<Func<T, bool>>)visitor.Visit(subexpr); // Fix entities accessible by related entities

						var andFilterExpr = Expression.Lambda<Func<T, bool>>(
							Expression.OrElse(expr1, subexpr.Body),
							param2
						);
						queryable = queryable.Where(andFilterExpr);
					}
				}
				else if (subfilter.Result == null) // result IS NULL
				{
					// add an empty filter because we need to restrict to this subtype
					if (allEmpty)
					{
						AddTypeFilter(param);
					}

					continue;
				}
			}// foreach (subfilter)

			// Subtype required filters were already added; this combined OR filter and the AND
			// filter follow, and the query ANDs all Where clauses.
			if (filter != null)
			{
				filter = (Expression<Func<T, bool>>)visitor.Visit(filter); // Fix entities accessible by related entities
				queryable = queryable.Where(filter);
			}

			if (andFilter != null)
			{
				andFilter = (Expression<Func<T, bool>>)visitor.Visit(andFilter); // Fix entities accessible by related entities
				queryable = queryable.Where(andFilter);
			}

			return queryable;
		}

		/// <summary>
		/// Returns false when the read function is missing, null when neither a handler nor an
		/// interface yields a predicate, true otherwise. Predicates are ORed into filter and
		/// required predicates ANDed into andFilter. With inherit false only declared attributes
		/// and interfaces count, so a subtype does not repeat its base type's rules.
		/// </summary>
		static private bool? GetPermissionFilter(Person person, bool inherit, out Expression<Func<T, bool>> filter, out Expression<Func<T, bool>> andFilter)
		{
			var personId = person.Id;
			var predicates = new List<Expression<Func<T, bool>>>();
			var andPredicates = new List<Expression<Func<T, bool>>>();
			filter = null;
			andFilter = null;
			if (!DataRepository.SatisfiesRequiredFunctions(typeof(T), RequiredFunctionAttribute.AccessType.Read, person, inherit))
			{
				// this means never apply the filter, since any return value other than true or null will exclude the entity type from being queried at all
				return false;
			}
			if ((inherit ? entityPermissionHandler : entityPermissionHandlerDeclared) != null)
			{
				var handlerFilter = GetPermissionHandlerFilter(person, inherit);
				if (handlerFilter != null)
				{
					predicates.Add(handlerFilter);
				}
				var andHandlerFilter = GetPermissionHandlerFilter(person, inherit, true);
				if (andHandlerFilter != null)
				{
					andPredicates.Add(andHandlerFilter);
				}
			}
			if (inherit ? hasResponsible : hasResponsibleDeclared)
			{
				// Matches when the person's id equals either of the two ids on the entity.
				predicates.Add(ConvertExpression<IResponsible>(e => e.VerantwortlicherId == personId || e.StellvertreterId == personId));
			}
			if (inherit ? hasAccessControlList : hasAccessControlListDeclared)
			{
				// A personal entry grants read whatever its permission flags are.
				predicates.Add(ConvertExpression<IAccessListControlled>(
								e => e.AccessControlList.Persons.Any(
								f => f.PrincipalId == personId)));
				// Grants read when the person belongs, through an intermediate row, to any group
				// on the list.
				predicates.Add(ConvertExpression<IAccessListControlled>(
								e => e.AccessControlList.Groups.Any(
								g => g.Intermediates.Any(
								i => i.PersonId == personId))));
			}
			if (!predicates.Any() && !andPredicates.Any())
			{
				return null;
			}
			if (predicates.Any())
			{
				// Responsible plus both list predicates give p1 || p2 || p3.
				filter = predicates.Aggregate(LinqKit.PredicateBuilder.Or);
			}
			if (andPredicates.Any())
			{
				andFilter = andPredicates.Aggregate(LinqKit.PredicateBuilder.And);
			}
			return true;
		}

		/// <summary>
		/// Caller must ensure the handler is non-null. GetPredicate or GetRequiredPredicate is
		/// invoked by reflection with the person; when the handler's entity type differs from T,
		/// ReplaceTypeVisitor retypes the result from that type to T.
		/// </summary>
		static private Expression<Func<T, bool>> GetPermissionHandlerFilter(Person person, bool inherit, bool requiredFilter = false)
		{
			var handler = inherit ? entityPermissionHandler : entityPermissionHandlerDeclared;
			var handlerType = handler.GetType();
			var method = requiredFilter ? handlerType.GetMethod(nameof(IEntityPermissionHandler<T>.GetRequiredPredicate)) : handlerType.GetMethod(nameof(IEntityPermissionHandler<T>.GetPredicate));

			var result = (Expression)method.Invoke(handler, new object[] { person });
			var predicate = result as Expression<Func<T, bool>>;
			if (predicate == null)
			{
				predicate = (Expression<Func<T, bool>>)new ReplaceTypeVisitor(
				handlerType.GetInterface("IEntityPermissionHandler`1").GenericTypeArguments[0],
				typeof(T)).Visit(result);
			}
			return predicate;
		}

		/// <summary>
		/// Rewrites a predicate over an interface into one over T.
		/// </summary>
		private static Expression<Func<T, bool>> ConvertExpression<TFrom>(Expression<Func<TFrom, bool>> expr)
		{
			return ExpressionTransformer<TFrom, T>.Transform(expr);
		}

		/// <summary>
		/// Interfaces are compared by simple name, not by full type identity.
		/// </summary>
		static private bool ImplementsInterfaceDirect<TInterface>()
		{
			return typeof(T).GetInterface(typeof(TInterface).Name) != null
			&& typeof(T).BaseType.GetInterface(typeof(TInterface).Name) == null;
		}
	}
}
