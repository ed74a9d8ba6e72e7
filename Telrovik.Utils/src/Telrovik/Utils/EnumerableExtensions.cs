using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Utils
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The items of both sequences, each once; a null sequence counts as empty on the right
        /// side and gives null on the left.
        /// </summary>
        public static IEnumerable<T> With<T>(this IEnumerable<T> source, IEnumerable<T> other)
        {
            return source?.Union(other ?? Enumerable.Empty<T>());
        }

        /// <summary>
        /// Joins the items as text, the last one with a word: "A, B und C" for (", ", "und").
        /// </summary>
        public static string Join<T>(this IEnumerable<T> source, string separator, string lastSeparator)
        {
            var items = source.Select(i => i?.ToString()).ToArray();
            if (items.Length < 2)
                return string.Join(separator, items);
            return string.Join(separator, items.Take(items.Length - 1)) + " " + lastSeparator + " " + items[items.Length - 1];
        }

        /// <summary>
        /// The names of the items as one text, by default "A, B und C".
        /// </summary>
        public static string JoinNames<T>(this IEnumerable<T> source, string separator = ", ", string lastSeparator = "und")
        {
            return source.Join(separator, lastSeparator);
        }
    }
}
