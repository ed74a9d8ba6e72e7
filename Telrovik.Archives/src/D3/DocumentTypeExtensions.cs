/*
 * Translates a SearchField into the field name used in d3 queries for a given document type. Names
 * take three forms, checked in this order. A FixedValue attribute returns its literal string for
 * any document type. An ArrayField maps a configured id to doc_field_array_N, and any other field
 * maps a configured id to doc_field[N]. Attribute lookups go through a cache built once by
 * reflection over the whole enum, so individual calls do no reflection.
 */
using Telrovik.Archives.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Telrovik.Archives.D3
{
    /// <summary>
    /// Stellt Hilfsmethoden zum Bestimmen des Feldnamens anhand der Dokumentart bereit.
    /// </summary>
    internal static class DocumentTypeExtensions
    {
        private static readonly FieldAttributeCache fieldAttributeCache = new FieldAttributeCache();

        /// <summary>
        /// Example: Kostenarten configured with id 3 gives "doc_field_array_3", Belegnummer with id
        /// 1 gives "doc_field[1]", and DokumentId gives "doc_id" even when Fields is null. A
        /// non-fixed field missing from Fields throws GenericArchiveException.
        /// </summary>
        public static string GetFieldName(this DocumentType documentType, SearchField field)
        {
            if(TryGetFixedValue(field, out string fixedValue))
            {
                return fixedValue;
            }

            if(fieldAttributeCache.Get<ArrayFieldAttribute>(field, out _))
            {
                if(documentType.Fields == null || documentType.Fields.TryGetValue(field, out int arrayId) == false)
                {
                    throw new GenericArchiveException("Das Feld '" + Enum.GetName(typeof(SearchField), field) + "' ist nicht für die Suche konfiguriert.");
                }
                return string.Format("doc_field_array_{0}", arrayId);
            }

            if(documentType.Fields == null || documentType.Fields.TryGetValue(field, out int fieldId) == false)
            {
                throw new GenericArchiveException("Das Feld '" + Enum.GetName(typeof(SearchField), field) + "' ist nicht für die Suche konfiguriert.");
            }

            return GetFieldName(fieldId);
        }

        public static string GetFieldName(int fieldNr)
        {
            return string.Format("doc_field[{0}]", fieldNr);
        }

        public static bool IsArrayField(this SearchField field)
        {
            return fieldAttributeCache.Get<ArrayFieldAttribute>(field) != null;
        }

        /// <summary>
        /// Lets fixed fields be resolved without a document type. Any other field with a null
        /// document type throws ArgumentNullException before the configuration is consulted.
        /// </summary>
        public static string GetFieldName(this SearchField field, DocumentType documentType = null)
        {
            if(TryGetFixedValue(field, out string fixedValue))
            {
                return fixedValue;
            }

            if(documentType == null)
            {
                // Wird bei den festen Feldern nicht benötigt, daher kann optional kein Dokumententyp übergeben werden.
                throw new ArgumentNullException("documentType", "Für das angegebene Feld wird ein Dokumententyp benötigt.");
            }

            return GetFieldName(documentType, field);
        }

        private static bool TryGetFixedValue(this SearchField field, out string fixedValue)
        {
            if(fieldAttributeCache.Get(field, out FixedValueAttribute fixedValueAttribute))
            {
                fixedValue = fixedValueAttribute.FixedValue;
                return true;
            }

            fixedValue = null;
            return false;
        }

        /// <summary>
        /// Maps each enum member to its attributes keyed by attribute type, so a lookup is two
        /// dictionary reads.
        /// </summary>
        private sealed class FieldAttributeCache
        {
            private readonly IDictionary<SearchField, IDictionary<Type, Attribute>> cache = new Dictionary<SearchField, IDictionary<Type, Attribute>>();

            public FieldAttributeCache()
            {
                string[] names = Enum.GetNames(typeof(SearchField));
                // Enum.GetNames and Enum.GetValues both list members ordered by value, so index i
                // pairs a name with its own value.
                SearchField[] fields = Enum.GetValues(typeof(SearchField)).OfType<SearchField>().ToArray();

                for(var i = 0; i < names.Length; i++)
                {
                    var attributes = typeof(SearchField).GetMember(names[i])[0].GetCustomAttributes().OfType<Attribute>().ToDictionary(a => a.GetType());
                    this.cache.Add(fields[i], attributes);
                }
            }

            public T Get<T>(SearchField field)
                where T : Attribute
            {
                // Indexing cache[field] throws KeyNotFoundException for an int cast to SearchField
                // that matches no member. A member without the attribute just yields null.
                if (this.cache[field].TryGetValue(typeof(T), out var value))
                {
                    return (T)value;
                }

                return default;
            }

            public bool Get<T>(SearchField field, out T attribute)
                where T: Attribute
            {
                attribute = Get<T>(field);

                return attribute != null;
            }
        }
    }
}
