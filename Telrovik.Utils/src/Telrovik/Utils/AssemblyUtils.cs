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

        /// <summary>
        /// Whether values of <paramref name="type"/> are simple values: primitives, enums, string,
        /// decimal, date and time types and Guid.
        /// </summary>
        public static bool IsPrimitiveType(this Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid);
        }

        /// <summary>
        /// Whether <paramref name="type"/> is, derives from or implements <typeparamref name="T"/>.
        /// </summary>
        public static bool Implements<T>(this Type type)
        {
            return type.Implements(typeof(T));
        }

        /// <summary>
        /// Types of the loaded assemblies that derive from or implement <typeparamref name="T"/>,
        /// abstract ones included.
        /// </summary>
        public static IEnumerable<Type> GetLoadedTypesDerived<T>()
        {
            return GetTypesDerived(typeof(T), true);
        }

        /// <summary>
        /// Types of the loaded assemblies that derive from or implement <typeparamref name="T"/>;
        /// abstract ones only with <paramref name="includeAbstract"/>.
        /// </summary>
        public static IEnumerable<Type> GetSubtypes<T>(bool includeAbstract)
        {
            return GetTypesDerived(typeof(T), includeAbstract);
        }

        /// <summary>
        /// Whether <paramref name="type"/> derives from or implements a construction of the open
        /// generic <paramref name="genericType"/>.
        /// </summary>
        public static bool ImplementsGenericType(this Type type, Type genericType)
        {
            return type.Implements(genericType);
        }

        /// <summary>
        /// Number of inheritance steps from <paramref name="type"/> down to <paramref name="baseType"/>;
        /// -1 if it does not derive from it.
        /// </summary>
        public static int GetDistance(Type type, Type baseType)
        {
            var distance = 0;
            for (var t = type; t != null; t = t.BaseType, distance++)
                if (t == baseType)
                    return distance;
            return -1;
        }

        /// <summary>
        /// The generic definition of the method called in <paramref name="expression"/>.
        /// </summary>
        public static MethodInfo GetGenericMethod(this System.Linq.Expressions.Expression<Action> expression)
        {
            return ((System.Linq.Expressions.MethodCallExpression)expression.Body).Method.GetGenericMethodDefinition();
        }

        /// <summary>
        /// The method called in <paramref name="expression"/>, closed over <paramref name="typeArguments"/>.
        /// </summary>
        public static MethodInfo GetGenericMethod(this System.Linq.Expressions.Expression<Action> expression, params Type[] typeArguments)
        {
            return expression.GetGenericMethod().MakeGenericMethod(typeArguments);
        }

        /// <summary>
        /// The type of the property at the dotted <paramref name="path"/>, e.g. "Periode.Year".
        /// </summary>
        public static Type GetPropertyType(this Type type, string path)
        {
            return path.Split('.').Aggregate(type, (t, name) => t.GetProperty(name).PropertyType);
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
