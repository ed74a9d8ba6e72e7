/*
 * Maps Windream search fields to ids and named fixed values for one document type. Both maps are
 * dictionaries, and XmlSerializer cannot handle dictionaries, so each has an array-typed proxy
 * property that is written to XML in its place. Reading a proxy builds a new array on each call,
 * and setting one replaces the whole dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Telrovik.Archives.Windream
{
    public abstract class WindreamDocumentType
    {
        [XmlAttribute]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElement("Field")]
        public WindreamField[] FieldProxy
        {
            get
            {
                // Yields null when Fields is null, so nothing is written for that element.
                return this.Fields?.Select(f => new WindreamField(f.Key, f.Value)).ToArray();
            }
            set
            {
                // A null array yields an empty dictionary, and two entries for the same search field make
                // ToDictionary throw on load.
                this.Fields = value?.ToDictionary(e => e.Field, e => e.Id) ?? new Dictionary<WindreamSearchField, string>();
            }
        }

        /// <summary>
        /// Starts empty so the indexer can be used without loading XML first.
        /// </summary>
        [XmlIgnore]
        public IDictionary<WindreamSearchField, string> Fields { get; set; } = new Dictionary<WindreamSearchField, string>();

        public string this[WindreamSearchField field]
        {
            // Reading a search field that is not mapped throws KeyNotFoundException, while setting
            // one adds or replaces its entry.
            get { return this.Fields[field]; }
            set { this.Fields[field] = value; }
        }

        /// <summary>
        /// Serialized form of FixedValues; unlike FieldProxy, a null array sets FixedValues to null
        /// instead of an empty dictionary.
        /// </summary>
        [System.Xml.Serialization.XmlElement("FixedValue")]
        public FixedValueStruct[] FixedValueProxy
        {
            get
            {
                return this.FixedValues?.Select(v => new FixedValueStruct(v.Key, v.Value)).ToArray();
            }
            set
            {
                // Two entries with the same Fieldname make ToDictionary throw, and after a null
                // array the string indexer throws NullReferenceException.
                this.FixedValues = value?.ToDictionary(e => e.Fieldname, e => e.Value);
            }
        }

        [XmlIgnore]
        public IDictionary<string, object> FixedValues { get; set; } = new Dictionary<string, object>();

        public object this[string fixedValueName]
        {
            // Like the field indexer, reading an unknown name throws, and writing one adds or
            // overwrites it.
            get { return this.FixedValues[fixedValueName]; }
            set { this.FixedValues[fixedValueName] = value; }
        }

        /// <summary>
        /// Value type used only as an XML element of FieldProxy.
        /// </summary>
        [Serializable]
        public struct WindreamField
        {
            public WindreamField(WindreamSearchField field, string id)
            {
                this.Field = field;
                this.Id = id;
            }

            [XmlAttribute]
            public WindreamSearchField Field { get; set; }

            [XmlAttribute]
            public string Id { get; set; }
        }

        /// <summary>
        /// Value type used only as an XML element of FixedValueProxy; Value stays typed as object.
        /// </summary>
        [Serializable]
        public struct FixedValueStruct
        {
            public FixedValueStruct(string key, object value)
            {
                this.Fieldname = key;
                this.Value = value;
            }

            [XmlAttribute]
            public string Fieldname { get; set; }

            public object Value { get; set; }
        }
    }
}
