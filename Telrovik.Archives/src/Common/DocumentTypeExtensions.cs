/*
 * Finds the document type whose prefix is the longest one that starts a Belegnummer. If no prefix
 * matches, it falls back to a type with no prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Archives.Common
{
    internal static class DocumentTypeExtensions
    {
        public static T GetDocumentTypeByBelegnummer<T>(this IEnumerable<T> belegDocumentTypes, string belegnummer) where T : IBelegDocumentType
        {
            // Longer prefixes are tested first, so with "R" and "RE" the number "RE17" gets the
            // "RE" type.
            var rDocType = belegDocumentTypes
                .Where(b => b.Prefix != null)
                .OrderByDescending(b => b.Prefix.Length)
                .FirstOrDefault(b => belegnummer.StartsWith(b.Prefix));
            if (rDocType != null)
                return rDocType;

            // If no type has a null prefix, the result is default, which is null for classes.
            return belegDocumentTypes.FirstOrDefault(b => b.Prefix == null);
        }
    }
}
