using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Telrovik.Utils
{
    public static class AssemblyUtils
    {
        /// <summary>
        /// Types of the loaded assemblies that derive from or implement <paramref name="baseType"/>,
        /// without the type itself; abstract types and interfaces only with <paramref name="includeAbstract"/>.
        /// </summary>
        public static IEnumerable<Type> GetTypesDerived(Type baseType, bool includeAbstract)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(GetLoadableTypes)
                .Where(t => t != baseType && t.Implements(baseType) && (includeAbstract || !t.IsAbstract))
                .ToArray();
        }

        /// <summary>
        /// The element type of an array or IEnumerable&lt;T&gt;; null for other types and for string.
        /// </summary>
        public static Type GetCollectionType(this Type type)
        {
            if (type == typeof(string))
                return null;
            if (type.IsArray)
                return type.GetElementType();
            var enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable?.GetGenericArguments()[0];
        }

        /// <summary>
        /// Whether <paramref name="type"/> is, derives from or implements <paramref name="baseType"/>;
        /// an open generic <paramref name="baseType"/> matches any of its constructions.
        /// </summary>
        public static bool Implements(this Type type, Type baseType)
        {
            if (baseType.IsAssignableFrom(type))
                return true;
            if (!baseType.IsGenericTypeDefinition)
                return false;
            for (var t = type; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == baseType)
                    return true;
            return type.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == baseType);
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
