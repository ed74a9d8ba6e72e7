using System.Collections.Generic;

namespace Telrovik.Utils
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the items to the collection one by one.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }
    }
}
