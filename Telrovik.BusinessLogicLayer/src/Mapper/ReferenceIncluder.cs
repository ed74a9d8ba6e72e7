using AutoMapper;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Telrovik.BusinessLogicLayer.Mapper
{
    /// <summary>
    /// Includes the Entity Framework references required by the configured AutoMapper mappings.
    /// </summary>
    internal class ReferenceIncluder
    {
        private readonly MapperConfiguration configuration;

        public ReferenceIncluder(MapperConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public IQueryable<TEntity> IncludeReferences<TEntity, TDto>(IQueryable<TEntity> source)
        {
            // Include relevant references within TEntity, based on the configured mapping with TDto
            return IncludeReferences(source, typeof(TEntity), typeof(TDto), null);
        }

        public IQueryable<TEntity> IncludeReferences<TEntity, TCollection, TCollectionDto>(
            IQueryable<TEntity> source,
            Expression<Func<TEntity, IEnumerable<TCollection>>> collectionSelector)
        {
            // Include relevant references within each element in the selected collection, based on the configured mapping with TCollectionDto

            // Determine the property name specified by the expression
            var expr = collectionSelector.Body as MemberExpression;
            if (expr == null || (expr.Member as PropertyInfo) == null)
                throw new ArgumentOutOfRangeException("collectionSelector", "Es werden nur direkte Eigenschaften unterstützt.");
            // Only the name of the selected member is kept. For o => o.Lines, a path "Product"
            // becomes "Lines.Product".
            string prefix = ((PropertyInfo)expr.Member).Name;

            return IncludeReferences(source, typeof(TCollection), typeof(TCollectionDto), prefix);
        }

        private IQueryable<TEntity> IncludeReferences<TEntity>(IQueryable<TEntity> source, Type sourceType, Type targetType, string prefix)
        {
            // Include relevant references based on configured mapping
            var includeKey = (sourceType, targetType);
            // The cache holds unprefixed paths per type pair, so collection and direct calls share
            // entries. ToArray runs the lazy iterator once, before storing. GetOrAdd may call the
            // factory more than once under contention; the result is the same each time.
            var includes = includePathCache.GetOrAdd(includeKey, k => GetIncludePaths(k.Item1, k.Item2).ToArray());

            // Prefix includes if required
            if (!string.IsNullOrEmpty(prefix))
                includes = includes.Select(p => prefix + "." + p).ToArray();

            // Include any references
            foreach (var path in includes)
            {
                // Include returns a new query, so the result must be reassigned for the paths to
                // accumulate.
                source = source.Include(path);
            }

            return source;
        }

        private readonly
            ConcurrentDictionary<(Type, Type), IEnumerable<string>> includePathCache
          = new ConcurrentDictionary<(Type, Type), IEnumerable<string>>();

        private IEnumerable<string> GetIncludePaths(Type sourceType, Type destinationType)
        {
            return GetIncludePaths(sourceType, destinationType, new HashSet<(Type, Type)>());
        }

        private IEnumerable<string> GetIncludePaths(Type sourceType, Type destinationType, HashSet<(Type, Type)> visited)
        {
            // Automatic support for collections (eg, IEnumerable)
            if (TryGetEnumerableType(sourceType, out Type sourceElementType) &&
                TryGetEnumerableType(destinationType, out Type destinationElementType))
            {
                // Use element types for inner search
                sourceType = sourceElementType;
                destinationType = destinationElementType;
            }

            // Determine the configured mapping for source/destination types
            TypeMap tm = configuration.FindTypeMapFor(sourceType, destinationType);
            // An unmapped pair contributes no paths and also ends any recursion into it.
            if (tm == null)
                yield break;

            // A type pair already being expanded higher up this path ends the recursion.
            if (!visited.Add((sourceType, destinationType)))
                yield break;

            IEnumerable<IMemberMap> memberMaps = tm.MemberMaps;

            // Traverse all properties of the source
            foreach (IMemberMap memberMap in memberMaps)
            {
                if (memberMap.Ignored)
                    continue;

                // Support for custom mapping expression, such as:
                // cfg.CreateMap<Order, OrderDtoWithCustomer>()
                //    .ForMember(dto => d.Contact, opt => opt.MapFrom(e => e.Customer)); OR
                // cfg.CreateMap<Order, OrderDtoWithCustomer>()
                //    .ForMember(dto => d.Name, opt => opt.MapFrom(e => e.Customer.Name));
                if (memberMap.CustomMapExpression != null && TryGetMembers(memberMap.CustomMapExpression, out var members))
                {
                    // Compose the list until, but not including, the first property that is no navigation property
                    var path = members
                        .TakeWhile(prop => IsNavigationProperty(prop))
                        .Select(p => p.Name)
                        .ToArray();

                    // When the first member is not a navigation property, nothing is included for
                    // this member.
                    if (path.Any())
                        yield return string.Join(".", path);
                    continue;
                }

                // Compose list based on member maps and recursion of destination properties
                PropertyInfo[] propInfoList = memberMap.SourceMembers.OfType<PropertyInfo>().ToArray();

                // Determine the index of the first (last in our array) property that's a possible
                // navigation property, which would be one capable of having a setter
                int ilast = propInfoList.Length - 1;
                // Scan from the end for the deepest member that is a navigation property. For
                // src.Anniversary.Date, Date is a value type, so ilast stops at 0 and the path is
                // "Anniversary".
                while (ilast >= 0 && !IsNavigationProperty(propInfoList[ilast]))
                    ilast--;
                if (ilast < 0)
                    continue;

                // Pass only when any member in the path is not a primitive or string
                if (!IsNavigationProperty(memberMap.SourceMembers))
                    continue;

                // Don't let property paths be processed that aren't navigation properties, as in:
                // src.Anniversary.Date
                //    Cannot include 'Date', since it's not a reference; but including 'Anniversary'
                //    from source object allows mapping to <TRG>.Anniversary.Date
                // Compose a path across all members in the path up to and including the last
                // navigation property
                string basePath = string.Join(".", propInfoList.Take(ilast + 1).Select(m => m.Name));

                // Return the navigation path
                yield return basePath;

                // Recurse into the mapping of the destination member
                if (memberMap.CustomMapExpression == null && IsProperClass(memberMap.DestinationType))
                {
                    // Only reached when the expression was absent. A custom expression that
                    // TryGetMembers could not parse still yields its base path but is not recursed
                    // into.
                    foreach (var subPath in GetIncludePaths(memberMap.SourceType, memberMap.DestinationType, new HashSet<(Type, Type)>(visited)))
                    {
                        yield return basePath + "." + subPath;
                    }
                }
            }
        }

        private static bool TryGetEnumerableType(Type type, out Type enumerableType)
        {
            Type interfaceType;

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                interfaceType = type;
            }
            else
            {
                interfaceType = type.GetInterface("IEnumerable`1");
            }

            if (interfaceType != null)
            {
                // IEnumerable<T> has exactly one type argument.
                enumerableType = interfaceType.GetGenericArguments().Single();
                return true;
            }
            else
            {
                enumerableType = null;
                return false;
            }
        }

        private static bool TryGetMembers(LambdaExpression expression, out IEnumerable<PropertyInfo> properties)
        {
            Expression body = expression.Body;
            var propList = new List<PropertyInfo>();

            while (body is MemberExpression member)
            {
                if (!(member.Member is PropertyInfo property))
                {
                    properties = null;
                    return false;
                }

                propList.Add(property);
                // The walk goes from the outermost member inward, so e => e.Customer.Name collects
                // [Name, Customer] before the reverse below.
                body = member.Expression;
            }

            // Only allow expressions relative to the destination element
            if (body != expression.Parameters.Single())
            {
                // The chain must end at the lambda parameter; constants, method calls or captured
                // variables make the expression unusable for includes.
                properties = null;
                return false;
            }

            // Since we built the list from the result expression, we'll need to reverse the content order
            propList.Reverse();
            properties = propList.ToArray();
            return true;
        }

        internal static bool IsNavigationProperty(PropertyInfo prop)
        {
            // Read-only properties are treated as computed, not as relations to load.
            return IsProperClass(prop.PropertyType) && prop.GetSetMethod() != null;
        }

        internal static bool IsNavigationProperty(IEnumerable<MemberInfo> members)
        {
            return members.OfType<PropertyInfo>().Select(p => p.PropertyType).Any(IsProperClass);
        }

        internal static bool IsProperClass(Type type)
        {
            // Strings are classes but hold no references. Arrays of primitives hold none either.
            // Complex types are stored inline and cannot be included.
            return type != typeof(string) &&
                (type.IsClass || type.GetInterface("IEnumerable") != null) &&
                (!type.IsArray || !type.GetElementType().IsPrimitive) &&
                !type.CustomAttributes.Any(e => e.AttributeType == typeof(ComplexTypeAttribute));
        }
    }
}
