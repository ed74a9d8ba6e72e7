/*
 * Resolves one constructor parameter type to an instance by trying, in order, the provider itself,
 * a generic repository fetched from the provider by reflection, the static Instance of a Manager<>
 * subclass, and finally Activator.CreateInstance. The first check that matches wins.
 */
using System;
using System.Reflection;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer
{
    /// <summary>
    /// Fills a manager's constructor parameter: repositories come from the provider, managers are
    /// their singletons, anything else is created with its parameterless constructor.
    /// </summary>
    internal static class RepositoryProviderExtensions
    {
        public static object CreateRepository(this RepositoryProvider repositoryProvider, Type type)
        {
            // A parameter typed as RepositoryProvider, or as any base type or interface it
            // implements, receives this provider and not a new object.
            if (type.IsInstanceOfType(repositoryProvider))
                return repositoryProvider;

            if (type.IsGenericType)
            {
                var definition = type.GetGenericTypeDefinition();
                // Only the two open generic definitions map to provider methods. For example,
                // DataRepository<Person> invokes GetDataRepository<Person>() through reflection.
                // Any other generic type falls through to the base-type walk.
                var method = definition == typeof(DataRepository<>) ? nameof(RepositoryProvider.GetDataRepository)
                    : definition == typeof(PermissiveRepository<>) ? nameof(RepositoryProvider.GetPermissiveRepository)
                    : null;
                if (method != null)
                    return typeof(RepositoryProvider).GetMethod(method).MakeGenericMethod(type.GetGenericArguments()).Invoke(repositoryProvider, null);
            }

            // The walk starts at the direct base type, so only subclasses of Manager<T> return the
            // static Instance.
            for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(Manager<>))
                    return baseType.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            }

            return Activator.CreateInstance(type);
        }
    }
}
