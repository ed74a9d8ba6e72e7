using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Utils.AnonymousTypes
{
    public static class PropertyDefinitionExtensions
    {
        /// <summary>
        /// One property definition per item, named and typed by the selectors.
        /// </summary>
        public static IEnumerable<PropertyDefinition> ToPropertyDefinitions<T>(this IEnumerable<T> source, Func<T, string> nameSelector, Func<T, Type> typeSelector)
        {
            return source.Select(e => new PropertyDefinition(nameSelector(e), typeSelector(e))).ToArray();
        }

        /// <summary>
        /// One property definition per name and type.
        /// </summary>
        public static IEnumerable<PropertyDefinition> ToPropertyDefinitions(this IEnumerable<KeyValuePair<string, Type>> source)
        {
            return source.ToPropertyDefinitions(p => p.Key, p => p.Value);
        }
    }
}
