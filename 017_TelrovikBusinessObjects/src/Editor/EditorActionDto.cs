using System;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.BusinessObjects.Editor
{
    /// <summary>
    /// An action an editor offers, such as opening a URL built from the object's values.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EditorActionDto : MinimalDto
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string EntityType { get; set; }
        [DataMember]
        public string Action { get; set; }
        public override string ToString() => Name;
    }
}
