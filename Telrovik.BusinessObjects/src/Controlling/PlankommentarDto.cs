/*
 * Defines the comment attached to a controlling cell: a basis, a cost type or balance position
 * reference, an optional month, two free texts, and creator and modifier data.
 */
using System;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Controlling
{
    /// <summary>
    /// A comment on a controlling cell (cost type or balance position in one basis).
    /// </summary>
    [Serializable]
    [DataContract]
    public class PlankommentarDto : Dto, IHasChangeData
    {
        [DataMember]
        public BasisDto Basis { get; set; }
        [DataMember]
        public KostenartListDto Kostenart { get; set; }
        [DataMember]
        public BilanzpositionListBaseDto Bilanzposition { get; set; }
        [DataMember]
        public string Beschreibung { get; set; }
        [DataMember]
        public string Bemerkung { get; set; }
        /// <summary>
        /// Monat is nullable, so a comment need not name a month; ModifiedAt is non-nullable and
        /// reads DateTime.MinValue when unset.
        /// </summary>
        [DataMember]
        public int? Monat { get; set; }
        [DataMember]
        public DateTime? CreatedAt { get; set; }
        [DataMember]
        public PersonListDto CreatedBy { get; set; }
        [DataMember]
        public DateTime ModifiedAt { get; set; }
        [DataMember]
        public PersonListDto ModifiedBy { get; set; }
    }
}
