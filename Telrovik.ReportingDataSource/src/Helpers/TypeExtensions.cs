/*
 * Resolves a type to itself if it is a repository type, otherwise recursively to the repository
 * types among its exported direct subclasses in the same assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.Repository;

namespace Telrovik.ReportingDataSource.Helpers
{
	static class TypeExtensions
	{
		public static IEnumerable<Type> GetDatabaseTypes(this Type type)
		{
			if (RepositoryHelper.IsRepositoryType(type))
				return new []{ type };

			return
					type.Assembly.GetExportedTypes()
					.Where(t => t.BaseType == type)
					.SelectMany(t => t.GetDatabaseTypes());
		}
	}
}
