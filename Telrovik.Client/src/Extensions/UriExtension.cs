/*
 * Turns a URI's query string into a dictionary that maps each distinct parameter name to its
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Client.Extensions
{
    internal static class UriExtension
    {
        /// <summary>
        /// Splits on both &amp; and ;; repeated keys are joined with commas, e.g. "?a=1&amp;a=2"
        /// gives a = "1,2". Values are not URL-decoded.
        /// </summary>
        public static Dictionary<string, string> DecodeQueryParameters(this Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));

            // An empty query returns an empty dictionary without running the split pipeline.
            if (uri.Query.Length == 0)
                return new Dictionary<string, string>();

            // A value that contains '=' is rejoined after its first '=', so "k=a=b" gives k =
            // "a=b"; a name with no '=' maps to an empty string.
            return uri.Query.TrimStart('?')
                          .Split(new[] { '&', ';' }, StringSplitOptions.RemoveEmptyEntries)
                          .Select(parameter => parameter.Split(new[] { '=' }, StringSplitOptions.None))
                          .GroupBy(parts => parts[0],
                                   parts => parts.Length > 2 ? string.Join("=", parts, 1, parts.Length - 1)
                                        : (parts.Length > 1 ? parts[1]
                                        : ""))
                          .ToDictionary(grouping => grouping.Key, grouping => string.Join(",", grouping));
        }
    }
}
