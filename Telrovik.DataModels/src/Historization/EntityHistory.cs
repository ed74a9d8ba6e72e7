using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Historization
{
    /// <summary>
    /// The recorded changes of one entity.
    /// </summary>
    public class EntityHistory : Minimal
    {
        public virtual ICollection<HistoryRecord> Records { get; set; }
    }

    /// <summary>
    /// The property values one person changed at one time.
    /// </summary>
    public class HistoryRecord : Minimal
    {
        public int EntityHistoryId { get; set; }

        public virtual EntityHistory EntityHistory { get; set; }

        public DateTime ModifiedAt { get; set; }

        public int? ModifiedById { get; set; }

        public virtual Person ModifiedBy { get; set; }

        public virtual ICollection<HistoryRecordValue> Values { get; set; }
    }

    /// <summary>
    /// A property value as it was set by a <see cref="HistoryRecord"/>. References to other
    /// entities are stored as <see cref="ListItem"/>s carrying the id only.
    /// </summary>
    public class HistoryRecordValue : Minimal
    {
        public int RecordId { get; set; }

        public virtual HistoryRecord Record { get; set; }

        public string PropertyName { get; set; }

        public string PropertyTypeString { get; set; }

        public string ValueSerialized { get; set; }

        [Serializable]
        public class ListItem
        {
            public int Id { get; set; }
        }

        public static string Serialize(object value)
        {
            if (value == null)
                return null;
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public static object Deserialize(string valueSerialized)
        {
            if (valueSerialized == null)
                return null;
            using (var stream = new MemoryStream(Convert.FromBase64String(valueSerialized)))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
