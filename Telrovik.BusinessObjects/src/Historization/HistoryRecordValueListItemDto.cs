using System;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Historization
{
    /// <summary>
    /// One entry of a historized value list, shown in the history.
    /// </summary>
    [Serializable]
    [DataContract]
    public class HistoryRecordValueListItemDto
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string TextualRepresentation { get; set; }
        public override string ToString() => TextualRepresentation;
    }
}
