namespace Telrovik.BusinessObjects.Business {
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Telrovik.BusinessObjects.Common;

    /// <summary>
    /// List form of the business base objects (Kostenart, Kostenstelle, Kostenträger, Projekt and
    /// their groups); they form a tree through ParentId.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BusinessBaseObjectListDto : Dto, IHasParentDto {
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 0)]
        public string Nummer { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 1)]
        public string Name { get; set; }
        [DataMember]
        public int? ParentId { get; set; }
        [DataMember]
        public bool IsDeleted { get; set; }
        public override string ToString() => string.IsNullOrEmpty(Nummer) ? Name : $"{Nummer} {Name}";
    }

    /// <summary>
    /// Marks the full (editable) DTO of a business base object.
    /// </summary>
    public interface IBusinessBaseObjectDto {
        int? ParentId { get; }
    }

    /// <summary>
    /// Marks the group objects of a hierarchy, which sum up their children and take no bookings.
    /// </summary>
    public interface IBusinessBaseSummeDto : IHasParentDto {
        string Nummer { get; }
        string Name { get; }
    }

    /// <summary>
    /// Marks the objects of a hierarchy that bookings are made on.
    /// </summary>
    public interface IBusinessBaseBebuchbarDto : IHasParentDto {
        string Nummer { get; }
        string Name { get; }
    }
}
