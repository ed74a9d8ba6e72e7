/*
 * Lets callers holding only a runtime Type reach the private
 * PermissionFilter<T>.GetPermissionFilter, caching the reflected method per type.
 */
using Telrovik.DataModels.Staff;
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using Z.EntityFramework.Plus;

namespace Telrovik.Repository
{
	internal static class PermissionFilterHelper
	{

		private readonly static ConcurrentDictionary<System.Type, MethodInfo> methodCache = new ConcurrentDictionary<System.Type, MethodInfo>();

		private static MethodInfo GetMethod(System.Type type)
		{
			return methodCache.GetOrAdd(type, (t) =>
			{
				Type genericType = typeof(PermissionFilter<>).MakeGenericType(t);
				return genericType.GetMethod(
					"GetPermissionFilter",
					BindingFlags.Static | BindingFlags.NonPublic);
			});
		}

		/// <summary>
		/// Always calls with inherit false; reflection writes the out values back into the args
		/// array, so they are read from it after Invoke.
		/// </summary>
		public static bool? GetPermissionFilter(Type type, Person person, out LambdaExpression filter, out LambdaExpression andFilter)
		{
			var method = GetMethod(type);
			var args = new object[] { person, false, null, null };
			var result = (bool?)method.Invoke(null, args);
			filter = (LambdaExpression)args[2];
			andFilter = (LambdaExpression)args[3];
			return result;
		}
	}
}
