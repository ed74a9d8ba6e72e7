/*
 * Base for archive document types whose configuration is read and written with XmlSerializer. Each
 * type carries three dictionaries: search field to numeric field id, search field to fixed value,
 * and field index to filter value. XmlSerializer cannot handle dictionaries, so these are marked
 * XmlIgnore and exposed through array proxy properties of small structs. The proxies rebuild the
 * dictionaries on deserialization and project them back to arrays on serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Telrovik.Archives.D3
{
    public abstract class DocumentType
    {
        [XmlAttribute]
        public string Identification { get; set; }

        /// <summary>
        /// Reading requires Fields to be set and to contain the field, otherwise the dictionary
        /// access throws. Writing creates Fields on first use, so types built in code need no XML.
        /// </summary>
        public int this[SearchField field]
        {
            get
            {
                return this.Fields[field];
            }
            set
            {
                if(this.Fields == null)
                {
                    this.Fields = new Dictionary<SearchField, int>();
                }
                this.Fields[field] = value;
            }
        }

        /// <summary>
        /// Serialized as repeated Field elements carrying Field and Id attributes. A null
        /// dictionary yields null, so no elements are written. Duplicate fields in the XML make
        /// ToDictionary throw on load.
        /// </summary>
        [XmlElement("Field")]
        public FieldConfiguration[] FieldProxy
        {
            get
            {
                IDictionary<SearchField, int> proxyFields = this.Fields;
                if (proxyFields == null)
                {
                    return null;
                }

                return proxyFields.Select(f => new FieldConfiguration(f.Key, f.Value)).ToArray();
            }
            set
            {
                this.Fields = value == null ? null : value.ToDictionary(f => f.Field, f => f.Id);
            }
        }
        [XmlIgnore]
        public IDictionary<SearchField, int> Fields { get; set; }

        /// <summary>
        /// Same proxy pattern for fixed values keyed by search field; the array order follows
        /// dictionary enumeration.
        /// </summary>
        [XmlElement("FixedValue")]
        public FieldValue[] FixedValuesProxy
        {
            get
            {
                var proxyFixedValues = this.FixedValues;
                if(proxyFixedValues == null)
                {
                    return null;
                }

                return proxyFixedValues.Select(f => new FieldValue(f.Key, f.Value)).ToArray();
            }
            set
            {
                this.FixedValues = value == null ? null : value.ToDictionary(f => f.Field, f => f.Value);
            }
        }
        [XmlIgnore]
        public IDictionary<SearchField, string> FixedValues { get; set; }

        /// <summary>
        /// Filters are keyed by a plain int field index rather than a SearchField; duplicate
        /// indexes in the XML make ToDictionary throw on load.
        /// </summary>
        [XmlElement("Filter")]
        public Filter[] FiltersProxy
        {
            get
            {
                var proxyFilters = this.Filters;
                if(proxyFilters == null)
                {
                    return null;
                }

                return proxyFilters.Select(f => new Filter(f.Key, f.Value)).ToArray();
            }
            set
            {
                this.Filters = value == null ? null : value.ToDictionary(f => f.FieldIndex, f => f.Value);
            }
        }
        [XmlIgnore]
        public IDictionary<int, string> Filters { get; set; }

        /// <summary>
        /// The this() call zero-initialises every field before the auto-properties are assigned in
        /// the constructor.
        /// </summary>
        [Serializable]
        public struct FieldConfiguration
        {
            public FieldConfiguration(SearchField field, int id)
                : this()
            {
                this.Field = field;
                this.Id = id;
            }

            [XmlAttribute]
            public SearchField Field { get; set; }
            [XmlAttribute]
            public int Id { get; set; }
        }

        [Serializable]
        public struct FieldValue
        {
            public FieldValue(SearchField field, string value)
                : this()
            {
                this.Field = field;
                this.Value = value;
            }

            [XmlAttribute]
            public SearchField Field { get; set; }
            [XmlAttribute]
            public string Value { get; set; }
        }

        [Serializable]
        public struct Filter
        {
            public Filter(int fieldIndex, string value)
                : this()
            {
                this.FieldIndex = fieldIndex;
                this.Value = value;
            }

            [XmlAttribute]
            public int FieldIndex { get; set; }
            [XmlAttribute]
            public string Value { get; set; }
        }
    }
}
