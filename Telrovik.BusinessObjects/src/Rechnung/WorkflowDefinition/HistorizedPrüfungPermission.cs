using System;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Rechnung.WorkflowDefinition
{
    /// <summary>
    /// Who was a member of an audit step over which period; open ends are null.
    /// </summary>
    [Serializable]
    [DataContract]
    public class HistorizedPrüfungPermission
    {
        [DataMember]
        public PersonListDto Person { get; set; }
        [DataMember]
        public GroupListDto Group { get; set; }
        [DataMember]
        public DateTime From { get; set; }
        [DataMember]
        public DateTime? Until { get; set; }
    }
}
