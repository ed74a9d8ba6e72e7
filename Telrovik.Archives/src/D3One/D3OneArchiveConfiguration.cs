/*
 * Holds the connection settings and category mappings for a D3One archive and shapes them for XML
 * serialization. Each Category keeps its field-to-id map and its filter-id-to-value map in
 * dictionaries that XML ignores. The FieldProxy and FilterProxy arrays expose the same data as
 * repeated Field and Filter elements, and the dictionaries are rebuilt whenever the serializer
 * assigns those arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Telrovik.Archives.Common;

namespace Telrovik.Archives.D3One
{
    public class D3OneArchiveConfiguration : ArchiveConfiguration
    {
        public string Host { get; set; }

        public string ApiKey { get; set; }

        public string Repository { get; set; }

        public bool SslSkipCertCheck { get; set; }

        public List<Category> Categories { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Categories takes no part in equality, so two configurations that differ only in their
        /// mappings compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is D3OneArchiveConfiguration config
                && Host == config.Host
                && ApiKey == config.ApiKey
                && Repository == config.Repository
                && SslSkipCertCheck == config.SslSkipCertCheck
                && ReadOnly == config.ReadOnly;
        }

        public override int GetHashCode()
        {
            // The hash combines the same five members Equals compares, keeping equal objects at
            // equal hashes; null strings hash to 0 and overflow wraps in an unchecked context.
            var hashCode = 344954299;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Host);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ApiKey);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Repository);
            hashCode = hashCode * -1521134295 + SslSkipCertCheck.GetHashCode();
            hashCode = hashCode * -1521134295 + ReadOnly.GetHashCode();
            return hashCode;
        }
    }

    public abstract class Category
    {
        [Serializable]
        public struct D3OneCategoryField
        {
            public D3OneCategoryField(Common.Field field, string id)
                : this()
            {
                Field = field;
                Id = id;
            }

            [XmlAttribute]
            public Common.Field Field { get; set; }

            [XmlAttribute]
            public string Id { get; set; }
        }

        [Serializable]
        public struct D3OneCategoryFilter
        {
            public D3OneCategoryFilter(string id, object value)
                : this()
            {
                Id = id;
                Value = value;
            }

            [XmlAttribute]
            public string Id { get; set; }

            /// <summary>
            /// Typed as object, so the serializer writes the runtime type with the value, and only
            /// types it knows can round-trip.
            /// </summary>
            public object Value { get; set; }
        }

        public string Id { get; set; }

        /// <summary>
        /// The XmlSerializer assigns an array property once it is filled, which is why the setter
        /// can rebuild the dictionary from the complete array; the getter builds a new array on
        /// each read.
        /// </summary>
        [XmlElement("Field")]
        public D3OneCategoryField[] FieldProxy
        {
            get => Fields?.Select(f => new D3OneCategoryField(f.Key, f.Value)).ToArray();
            // A null value yields an empty dictionary, and ToDictionary throws when two entries share the same
            // Field.
            set => Fields = value?.ToDictionary(e => e.Field, e => e.Id) ?? new Dictionary<Common.Field, string>();
        }

        [XmlIgnore]
        public IDictionary<Common.Field, string> Fields { get; set; } = new Dictionary<Common.Field, string>();

        /// <summary>
        /// Reading an unmapped field throws KeyNotFoundException; writing adds the field or
        /// replaces its id.
        /// </summary>
        public string this[Common.Field field]
        {
            get => Fields[field];
            set => Fields[field] = value;
        }

        [XmlElement("Filter")]
        public D3OneCategoryFilter[] FilterProxy
        {
            get => Filters?.Select(f => new D3OneCategoryFilter(f.Key, f.Value)).ToArray();
            // As with FieldProxy, a null array yields an empty dictionary and a repeated Id
            // throws.
            set => Filters = value?.ToDictionary(e => e.Id, e => e.Value) ?? new Dictionary<string, object>();
        }

        [XmlIgnore]
        public IDictionary<string, object> Filters { get; set; } = new Dictionary<string, object>();
    }

    public class RechnungCategory : BelegCategory { }

    public class RechnungslaufCategory : Category { }
}
