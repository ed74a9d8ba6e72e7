/*
 * Data contracts for groups, in growing detail from the list entry through the preview and the
 * full group to the editor payload, together with function allocations, the allow/deny enum and
 * part-time blocks. Each level inherits the one below and adds members. Only members marked
 * DataMember cross the data-contract boundary, so ToString and other computed members stay on the
 * local side. The Display attributes give generic views the order and labels of the fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.BusinessObjects.Staff
{
    [Serializable]
    [DataContract]
    [EntityDisplay("Gruppe", "Gruppen", Gender.Female)]
    public class GroupListDto : Dto
    {
        /// <summary>
        /// Required marks the name as mandatory for validation; ToString returns it as it is, so a
        /// group without a name shows as null.
        /// </summary>
        [DataMember]
        [Required]
        [Display(Order = 1)]
        public string Name { get; set; }
        public override string ToString() => Name;
    }

    [Serializable]
    [DataContract]
    public class GroupPreviewDto : GroupListDto, IPreviewDto
    {
        [DataMember]
        [DataType(DataType.MultilineText)]
        [Display(Order = 2, Name = "Beschreibung")]
        public string Description { get; set; }
        /// <summary>
        /// Children and Persons hold slim list entries, not full objects, so a preview never nests
        /// whole groups inside each other.
        /// </summary>
        [DataMember]
        [Display(Order = 3, Name = "Untergruppen")]
        public IEnumerable<GroupListDto> Children { get; set; }
        [DataMember]
        [Display(Order = 4, Name = "Mitglieder")]
        public IEnumerable<PersonListDto> Persons { get; set; }
        [DataMember]
        public DateTime? CreatedAt { get; set; }
        [DataMember]
        public PersonListDto CreatedBy { get; set; }
        [DataMember]
        public DateTime ModifiedAt { get; set; }
        [DataMember]
        public PersonListDto ModifiedBy { get; set; }
    }

    [Serializable]
    [DataContract]
    public class GroupDto : GroupPreviewDto
    {
        [DataMember]
        public IEnumerable<FunctionAllocationDto> FunctionAllocations { get; set; }
        [DataMember]
        public IEnumerable<FunctionAllocationDto> ImplicitAllowedFunctions { get; set; }
    }

    [Serializable]
    [DataContract]
    public class GroupEditorDto : EditorDto<GroupDto>
    {
        /// <summary>
        /// Choice lists for the editor: every group and every person that can be picked as a child
        /// or a member.
        /// </summary>
        [DataMember]
        public IEnumerable<GroupListDto> AllGroups { get; set; }
        [DataMember]
        public IEnumerable<PersonListDto> AllPersons { get; set; }
    }

    /// <summary>
    /// A function granted or denied to a person or group; ImplicitThrough names the group it came
    /// from when it is only inherited.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FunctionAllocationDto : MinimalDto
    {
        /// <summary>
        /// Number has the same uint type as LoginPersonDto.Functions.
        /// </summary>
        [DataMember]
        public uint Number { get; set; }
        [DataMember]
        public FunctionPermission Permission { get; set; }
        [DataMember]
        public string ImplicitThrough { get; set; }
    }

    [DataContract]
    public enum FunctionPermission
    {
        /// <summary>
        /// Deny has the value 0, which makes it the enum's default: an allocation whose Permission
        /// was never set reads as Deny.
        /// </summary>
        [EnumMember]
        Allow = 1,
        [EnumMember]
        Deny = 0,
    }

    /// <summary>
    /// A part-time block: from Beginn on, the person works HoursPerWeek.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TeilzeitblockDto : MinimalDto
    {
        [DataMember]
        [DataType(DataType.Date)]
        public DateTime Beginn { get; set; }
        /// <summary>
        /// Ende is nullable, so a block may have no end date.
        /// </summary>
        [DataMember]
        [DataType(DataType.Date)]
        public DateTime? Ende { get; set; }
        [DataMember]
        public decimal HoursPerWeek { get; set; }
        [DataMember]
        public string Kommentar { get; set; }
        [DataMember]
        public Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto.BasisType BasisType { get; set; }
    }

    [Serializable]
    [DataContract]
    public class TeilzeitblockWithKategorieDto : TeilzeitblockDto
    {
        /// <summary>
        /// Adds the department and the personnel category of the block; PersonDto.Teilzeitblöcke
        /// lists blocks of this type.
        /// </summary>
        [DataMember]
        public Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListDto Abteilung { get; set; }
        [DataMember]
        public PersonalkategorieDto Kategorie { get; set; }
    }
}
