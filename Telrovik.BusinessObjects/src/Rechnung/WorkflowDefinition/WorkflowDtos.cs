/*
 * Data contracts that define the audit workflow. A WorkflowDto with a ValidAfter date holds its
 * steps (Rechnungsprüfung or Aufteilungsprüfung) and the relations between them. Each relation
 * links a nullable source id to a nullable target id, carries a priority and a list of conditions,
 * and marks its kind (Start, End or plain) by type alone. A condition either tests a step's audit
 * by a person, optionally inverted, or compares an invoice or split property against one value or
 * a list of values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Shared;

namespace Telrovik.BusinessObjects.Rechnung.WorkflowDefinition
{
    /// <summary>
    /// The audit workflow: its audit steps (Prüfungen) and the relations between them.
    /// </summary>
    [Serializable]
    [DataContract]
    public class WorkflowDto : MinimalDto
    {
        [DataMember]
        public DateTime ValidAfter { get; set; }
        [DataMember]
        public PersonListDto CreatedBy { get; set; }
        [DataMember]
        public PersonListDto ModifiedBy { get; set; }
        [DataMember]
        public IEnumerable<PrüfungDto> Prüfungen { get; set; }
        [DataMember]
        public IEnumerable<PrüfungsbeziehungBaseDto> Beziehungen { get; set; }
    }

    [Serializable]
    [DataContract]
    public abstract class PrüfungDto : MinimalDto
    {
        [DataMember]
        [Required]
        public string Name { get; set; }
        /// <summary>
        /// Color is the raw ARGB integer here, with no System.Drawing.Color wrapper as PrüfungInfo
        /// has.
        /// </summary>
        [DataMember]
        public int Color { get; set; }
        [DataMember]
        public string GroupName { get; set; }
        /// <summary>
        /// Fully qualified to the Rechnung.AufteilungScope enum, whose members are None (0), Single
        /// (1) and All (2).
        /// </summary>
        [DataMember]
        public Telrovik.BusinessObjects.Rechnung.AufteilungScope AufteilungScope { get; set; }
        [DataMember]
        public IEnumerable<PersonListDto> Persons { get; set; }
        [DataMember]
        public IEnumerable<GroupListDto> Groups { get; set; }
        [DataMember]
        public double X { get; set; }
        [DataMember]
        public double Y { get; set; }
        public override string ToString() => Name;
    }

    [Serializable]
    [DataContract]
    public class AufteilungsprüfungDto : PrüfungDto
    {
        [DataMember]
        public bool CanAufteilungsverantwortlicherAudit { get; set; }
    }

    [Serializable]
    [DataContract]
    public class RechnungsprüfungDto : PrüfungDto
    {
    }

    [Serializable]
    [DataContract]
    public abstract class ConditionDto : MinimalDto
    {
    }

    [Serializable]
    [DataContract]
    public class AuditConditionDto : ConditionDto
    {
        [DataMember]
        public int PrüfungId { get; set; }
        [DataMember]
        public PersonListDto Person { get; set; }
        [DataMember]
        public bool Inverse { get; set; }
    }

    [Serializable]
    [DataContract]
    public abstract class PropertyConditionDto : ConditionDto
    {
        [DataMember]
        public string Property { get; set; }
        [DataMember]
        public ConditionOperator Operator { get; set; }
        /// <summary>
        /// Value and Values are object-typed, so their runtime types must be known to the data
        /// contract serializer to round-trip.
        /// </summary>
        [DataMember]
        public object Value { get; set; }
        [DataMember]
        public IEnumerable<object> Values { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AufteilungConditionDto : PropertyConditionDto
    {
    }

    [Serializable]
    [DataContract]
    public class RechnungConditionDto : PropertyConditionDto
    {
    }

    [Serializable]
    [DataContract]
    public abstract class PrüfungsbeziehungBaseDto : MinimalDto
    {
        [DataMember]
        public int? SourceId { get; set; }
        [DataMember]
        public int? TargetId { get; set; }
        /// <summary>
        /// Conditions is declared with the abstract ConditionDto, so the concrete condition types
        /// must be known to the serializer wherever this list travels.
        /// </summary>
        [DataMember]
        public IEnumerable<ConditionDto> Conditions { get; set; }
        [DataMember]
        public int Priority { get; set; }
    }

    [Serializable]
    [DataContract]
    public class PrüfungsbeziehungDto : PrüfungsbeziehungBaseDto
    {
    }

    [Serializable]
    [DataContract]
    public class StartbeziehungDto : PrüfungsbeziehungBaseDto
    {
    }

    [Serializable]
    [DataContract]
    public class EndbeziehungDto : PrüfungsbeziehungBaseDto
    {
    }
}
