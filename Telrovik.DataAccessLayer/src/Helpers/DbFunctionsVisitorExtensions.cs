/*
 * Extension entry points for DbFunctionsVisitor. AsDbQuery rewrites an Entity Framework query's
 * expression and re-creates the query through the same provider. AsDbExpression and ToDbExpression
 * rewrite bare expressions without an object context.
 */
using Telrovik.Utils;
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.DataAccessLayer.Helpers
{
	public static class DbFunctionsVisitorExtensions
	{
		public static IQueryable<T> AsDbQuery<T>(this IQueryable<T> query)
		{
			// Only DbQuery-based queries are rewritten; a DbMultiQueryable hands off to its own
			// AsDbQuery, and anything else is returned unchanged.
			if (query is DbQuery<T> || AssemblyUtils.ImplementsGenericType(query.GetType(), typeof(DbQuery<>)))
			{
				// The Lazy defers the reflective context lookup until a type test needs model
				// metadata.
				return (IQueryable<T>)query.Provider.CreateQuery(new DbFunctionsVisitor(new Lazy<IObjectContextAdapter>(() => GetObjectContext(query.Provider))).Visit(query.Expression));
			}
			var multiQuery = query as DbMultiQueryable<T>;

			if (multiQuery != null)
			{
				return multiQuery.AsDbQuery();
			}
			return query;
		}

		public static Expression<T> AsDbExpression<T>(this Expression<T> expression)
		{
			return DbFunctionsVisitor.Convert(expression);
		}

		public static Expression ToDbExpression(this Expression expression)
		{
			return DbFunctionsVisitor.Convert(expression);
		}

		private static IObjectContextAdapter GetObjectContext(IQueryProvider provider)
		{
			// Reads the provider's InternalContext property and then that object's ObjectContext
			// property by reflection.
			var internalContext = provider.GetType().GetProperty("InternalContext").GetValue(provider);

			return (IObjectContextAdapter)internalContext.GetType().GetProperty("ObjectContext").GetValue(internalContext);
		}
	}
}
