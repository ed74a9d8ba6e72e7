/*
 * Defines the DTO family for Kostenträger and Geschäftsfelder, built the same way as the
 * Kostenstelle family: list, preview and full forms by inheritance. The Geschäftsfeld types add
 * only their neuter display name and the sum marker. The list base also holds two sentinel
 * entries. Several subclasses of KostenträgerListDto add the data single screens need, such as the
 * Leistungstyp, the Kostenstelle or taxability.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Business.Kostenträger
{
    /// <summary>
    /// KnownType lets data contract serialization send a KostenträgerListDto or
    /// GeschäftsfeldListDto where this abstract base is declared.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Kostenträger", "Kostenträger", Gender.Male)]
    [KnownType(typeof(KostenträgerListDto))]
    [KnownType(typeof(GeschäftsfeldListDto))]
    public abstract class KostenträgerListBaseDto : BusinessBaseObjectListDto
    {
        /// <summary>
        /// Shared filter entries for "all Kostenträger" and "without Kostenträger".
        /// </summary>
        public static AnyKostenträgerListBaseDto Any { get; } = new AnyKostenträgerListBaseDto();

        /// <summary>
        /// Like Any, this is created once per process and exposed without a setter.
        /// </summary>
        public static EmptyKostenträgerListBaseDto Empty { get; } = new EmptyKostenträgerListBaseDto();

        [Serializable]
        public sealed class AnyKostenträgerListBaseDto : KostenträgerListBaseDto, IAnyObject
        {
            public AnyKostenträgerListBaseDto()
            {
                // The sealed class's own ToString supplies the label, so Name reads (Alle
                // Kostenträger) and Nummer is empty.
                Nummer = string.Empty;
                Name = ToString();
            }

            public override string ToString() => "(Alle Kostenträger)";

            /// <summary>
            /// Every instance equals every other by type alone, so a copy built elsewhere, for
            /// example by deserialization, still matches the static Any.
            /// </summary>
            public override bool Equals(object obj) => obj is AnyKostenträgerListBaseDto;

            /// <summary>
            /// A constant hash keeps all equal instances hashing alike. Empty returns the same
            /// value, which only puts both in one bucket because they never compare equal.
            /// </summary>
            public override int GetHashCode() => 168456624;
        }

        [Serializable]
        [DataContract]
        public sealed class EmptyKostenträgerListBaseDto : KostenträgerListBaseDto, IEmptyObject
        {
            public EmptyKostenträgerListBaseDto()
            {
                Nummer = string.Empty;
                // Name becomes (Ohne Kostenträger) through this class's ToString override.
                Name = ToString();
            }

            public override string ToString() => "(Ohne Kostenträger)";

            public override bool Equals(object obj) => obj is EmptyKostenträgerListBaseDto;

            public override int GetHashCode() => 168456624;
        }
    }

    [Serializable]
    [DataContract]
    public class KostenträgerListDto : KostenträgerListBaseDto, IBusinessBaseBebuchbarDto, Permissions.IAccessListControlledDto
    {
        /// <summary>
        /// Nullable, so a list entry may carry no Kostenstelle id.
        /// </summary>
        [DataMember]
        public int? KostenstelleId { get; set; }
        [DataMember]
        public bool Buchungssperre { get; set; }
        [DataMember]
        public bool Planungssperre { get; set; }
    }

    /// <summary>
    /// Kostenträger with its Leistungstyp, as the Leistungen screens group them.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LeistungKostenträgerListDto : KostenträgerListDto
    {
        [DataMember]
        public LeistungstypDto Leistungstyp { get; set; }
        [DataMember]
        public IEnumerable<LeistungsgruppeListDto> Leistungsgruppen { get; set; }
    }

    /// <summary>
    /// Adds no members; it differs from KostenträgerListDto only by its type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ControllingKostenträgerListDto : KostenträgerListDto
    {
    }

    /// <summary>
    /// Inherits Leistungstyp and Leistungsgruppen and adds the Kostenstelle list entry next to the
    /// inherited KostenstelleId.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KostenträgerWithAbteilungListDto : LeistungKostenträgerListDto
    {
        [DataMember]
        public KostenstelleListDto Kostenstelle { get; set; }
    }

    /// <summary>
    /// Kostenträger for the invoice editor; IsSteuerbar tells whether its Leistungstyp is taxable.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KostenträgerWithSteuerbarkeitListDto : KostenträgerListDto
    {
        [DataMember]
        public bool IsSteuerbar { get; set; }
    }

    /// <summary>
    /// Unlike KostenstellePreviewBaseDto, this base has no Kommentar field.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class KostenträgerPreviewBaseDto : KostenträgerListBaseDto, INotDeletable, IPreviewDto
    {
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 3)]
        public string Kurzbezeichnung { get; set; }
        [DataMember]
        [DataType(DataType.MultilineText)]
        [Display(GroupName = "Beschreibung", Order = 1)]
        public string Beschreibung { get; set; }
        /// <summary>
        /// Same change data as the Kostenstelle preview: ModifiedAt is not nullable, while creation
        /// and deletion times may be null.
        /// </summary>
        [DataMember]
        public DateTime? CreatedAt { get; set; }
        [DataMember]
        public PersonListDto CreatedBy { get; set; }
        [DataMember]
        public DateTime ModifiedAt { get; set; }
        [DataMember]
        public PersonListDto ModifiedBy { get; set; }
        [DataMember]
        public DateTime? DeletedAt { get; set; }
        [DataMember]
        public PersonListDto DeletedBy { get; set; }
    }

    [Serializable]
    [DataContract]
    public abstract class KostenträgerBaseDto : KostenträgerPreviewBaseDto, IBusinessBaseObjectDto
    {
    }

    [Serializable]
    [DataContract]
    public class KostenträgerPreviewDto : KostenträgerPreviewBaseDto, IBusinessBaseBebuchbarDto
    {
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 4)]
        public PersonListDto Verantwortlicher { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 5)]
        public PersonListDto Stellvertreter { get; set; }
        /// <summary>
        /// The preview has no Leistungstyp, although the full DTO requires one.
        /// </summary>
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 6)]
        public KostenstelleListDto Kostenstelle { get; set; }
        [DataMember]
        public bool Buchungssperre { get; set; }
        [DataMember]
        public bool Planungssperre { get; set; }
    }

    [Serializable]
    [DataContract]
    public class KostenträgerDto : KostenträgerBaseDto, IBusinessBaseBebuchbarDto, IResponsible
    {
        /// <summary>
        /// Verantwortlicher and Leistungstyp are the only Required fields here; Stellvertreter,
        /// Kostenstelle and Leistungsgruppen may stay empty.
        /// </summary>
        [DataMember]
        [Required]
        [Display(GroupName = "Stammdaten", Order = 4)]
        public PersonListDto Verantwortlicher { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 5)]
        public PersonListDto Stellvertreter { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 6)]
        public KostenstelleListDto Kostenstelle { get; set; }
        [DataMember]
        [Required]
        [Display(GroupName = "Stammdaten", Order = 7)]
        public LeistungstypDto Leistungstyp { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 8)]
        public IEnumerable<LeistungsgruppeListDto> Leistungsgruppen { get; set; }
        /// <summary>
        /// The locks go into the Steuerung group, separate from the Stammdaten fields ordered 3 to
        /// 8.
        /// </summary>
        [DataMember]
        [Display(GroupName = "Steuerung", Order = 1)]
        public bool Buchungssperre { get; set; }
        [DataMember]
        [Display(GroupName = "Steuerung", Order = 2)]
        public bool Planungssperre { get; set; }
    }

    /// <summary>
    /// The Geschäftsfeld types replace the inherited Kostenträger text with the neuter
    /// Geschäftsfeld, so Article gives das and NewEntityText gives neues Geschäftsfeld.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Geschäftsfeld", "Geschäftsfelder", Gender.Neuter)]
    public class GeschäftsfeldListDto : KostenträgerListBaseDto, IBusinessBaseSummeDto
    {
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Geschäftsfeld", "Geschäftsfelder", Gender.Neuter)]
    public class GeschäftsfeldPreviewDto : KostenträgerPreviewBaseDto, IBusinessBaseSummeDto
    {
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Geschäftsfeld", "Geschäftsfelder", Gender.Neuter)]
    public class GeschäftsfeldDto : KostenträgerBaseDto, IBusinessBaseSummeDto
    {
    }

    /// <summary>
    /// The first type argument is the abstract KostenträgerBaseDto, so the payload carries either a
    /// KostenträgerDto or a GeschäftsfeldDto. Each list has the element type of one KostenträgerDto
    /// field: Leistungstyp, Leistungsgruppen, Kostenstelle, and the person fields.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KostenträgerEditorDto : BusinessBaseObjectEditorDto<KostenträgerBaseDto, GeschäftsfeldListDto>
    {
        [DataMember]
        public IEnumerable<LeistungstypDto> Leistungstypen { get; set; }
        [DataMember]
        public IEnumerable<LeistungsgruppeListDto> Leistungsgruppen { get; set; }
        [DataMember]
        public IEnumerable<KostenstelleListDto> Kostenstellen { get; set; }
        [DataMember]
        public IEnumerable<PersonListDto> People { get; set; }
    }
}
