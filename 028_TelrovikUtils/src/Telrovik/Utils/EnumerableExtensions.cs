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
    }
}
