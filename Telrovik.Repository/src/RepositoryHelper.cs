/*
 * Static helpers over the context from ContextFactory, covering raw SQL queries, checking whether
 * a type is a mapped entity, filtering soft-deleted rows and disposing the context.
 */
using Telrovik.DataAccessLayer;
using Telrovik.DataAccessLayer.Helpers;
using Telrovik.DataModels.Interfaces;
using Telrovik.Utils;
using Telrovik.Utils.Linq;
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.Repository
{
	public static class RepositoryHelper
	{
		#region SQL

		public static IEnumerable<T> ExecuteSql<T>(string sql, params object[] parameters) where T : class, new()
			=> ContextFactory.GetContext().Database.SqlQuery<T>(sql, parameters);

		#endregion

		#region IsRepositoryType

		public static bool IsRepositoryType(Type type)
		{
			// GetObjectType maps an EF proxy type back to its entity type so proxies are
			// recognised. The match is by simple name only, against the object-space metadata.
			string typeName = System.Data.Entity.Core.Objects.ObjectContext.GetObjectType(type).Name;
			return ((IObjectContextAdapter)ContextFactory.GetContext()).ObjectContext.MetadataWorkspace.GetItems<System.Data.Entity.Core.Metadata.Edm.EntityType>(System.Data.Entity.Core.Metadata.Edm.DataSpace.OSpace).Any(e => e.Name == typeName);
		}

		#endregion

		#region Extension-Methoden

		/// <summary>
		/// Returns the query unchanged when filtering is off or T does not implement INotDeletable.
		/// Otherwise the DeletedAt == null condition, written against INotDeletable, is transformed
		/// into a predicate over T, so the query keeps its element type.
		/// </summary>
		internal static IQueryable<T> ExcludeDeleted<T>(this IQueryable<T> query, bool excludeDeleted = true)
		{
			if (!excludeDeleted || !AssemblyUtils.Implements<INotDeletable>(typeof(T)))
				return query;

			Expression<Func<INotDeletable, bool>> condition = e => e.DeletedAt == null;

			var transformedCondition = ExpressionTransformer<INotDeletable, T>.Transform(condition);

			return query.Where(transformedCondition);
		}

		#endregion
		#region Dispose

		public static void DisposeCurrentContext() => ContextFactory.DisposeContext();

		#endregion
	}
}
