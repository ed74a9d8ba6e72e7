using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Client.Extensions
{
    internal static class EnumerableExtensions
    {
        /// <summary>
        /// The rows as CSV text: the values of a row separated by the list separator of the
        /// current culture, a value holding the separator, a quote or a line break in quotes.
        /// </summary>
        public static string AsCSV(this IEnumerable<IEnumerable<string>> rows)
        {
            string separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            string Quote(string value) =>
                value == null ? string.Empty
                : value.Contains(separator) || value.Contains("\"") || value.Contains("\n") || value.Contains("\r")
                    ? "\"" + value.Replace("\"", "\"\"") + "\""
                    : value;
            return string.Join(Environment.NewLine, rows.Select(row => string.Join(separator, row.Select(Quote))));
        }

        /// <summary>
        /// Splits the sequence into runs of neighbours that belong together, e.g. 1, 2, 3, 7, 8
        /// with "next is previous + 1" gives [1, 2, 3] and [7, 8].
        /// </summary>
        public static IEnumerable<IList<T>> GroupAdjacentBy<T>(this IEnumerable<T> source, Func<T, T, bool> belongTogether)
        {
            List<T> group = null;
            foreach (T item in source)
            {
                if (group != null && belongTogether(group[group.Count - 1], item))
                {
                    group.Add(item);
                    continue;
                }
                if (group != null)
                    yield return group;
                group = new List<T> { item };
            }
            if (group != null)
                yield return group;
        }
    }
}
