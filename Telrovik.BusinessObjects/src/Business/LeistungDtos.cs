/*
 * Data contracts for Leistungstypen and Leistungsgruppen, a container that carries the base
 * objects of all four hierarchies at once, and the NBFinanz enum. LeistungsgruppeListDto is the
 * lean list form and LeistungsgruppeDto adds its Kostenträger. The nested
 * EmptyLeistungsgruppeListDto is one shared placeholder that other code compares against by value.
 * Only members marked [DataMember] are serialized, and the Display and Required attributes supply
 * UI metadata and validation rules.
 */
namespace Telrovik.BusinessObjects.Business {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Telrovik.BusinessObjects.Attributes;
    using Telrovik.BusinessObjects.Business.Kostenart;
    using Telrovik.BusinessObjects.Business.Kostenstelle;
    using Telrovik.BusinessObjects.Business.Kostenträger;
    using Telrovik.BusinessObjects.Business.Projekt;
    using Telrovik.BusinessObjects.Common;

    /// <summary>
    /// Kind of service a Kostenträger provides; IsSteuerbar marks taxable ones.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Leistungstyp", "Leistungstypen", Gender.Male)]
    public class LeistungstypDto : Dto {
        [DataMember]
        [Required]
        [Display(Order = 1)]
        public string Name { get; set; }
        [DataMember]
        [Display(Order = 2)]
        public int Order { get; set; }
        [DataMember]
        [Display(Order = 3, Name = "Steuerbar")]
        public bool IsSteuerbar { get; set; }
        [DataMember]
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Returns Name unchanged, so a type whose Name was never set yields null.
        /// </summary>
        public override string ToString() => Name;
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Leistungsgruppe", "Leistungsgruppen", Gender.Female)]
    public class LeistungsgruppeListDto : Dto {
        /// <summary>
        /// Stands for "without Leistungsgruppe".
        /// </summary>
        public static EmptyLeistungsgruppeListDto Empty { get; } = new EmptyLeistungsgruppeListDto();

        [DataMember]
        [Required]
        [Display(Order = 1)]
        public string Name { get; set; }
        /// <summary>
        /// Leistungsgruppen with the same Hauptgruppe are shown together.
        /// </summary>
        [DataMember]
        [Display(Order = 2, Name = "Hauptgruppe")]
        public string NameHauptgruppe { get; set; }
        public override string ToString() => Name;

        [Serializable]
        [DataContract]
        public sealed class EmptyLeistungsgruppeListDto : LeistungsgruppeListDto, IEmptyObject {
            public EmptyLeistungsgruppeListDto() {
                // Name is set only here. DataContractSerializer creates objects without running
                // constructors, so a deserialized placeholder takes its Name from the transferred
                // data.
                Name = "(Ohne Leistungsgruppe)";
            }

            /// <summary>
            /// Every placeholder instance equals every other, whatever its Name or Id holds. Any
            /// object that is not an EmptyLeistungsgruppeListDto, such as a plain list entry with
            /// the same name, gives false here.
            /// </summary>
            public override bool Equals(object obj) => obj is EmptyLeistungsgruppeListDto;

            /// <summary>
            /// One fixed hash for all instances, which keeps hashing consistent with the type-only
            /// Equals above.
            /// </summary>
            public override int GetHashCode() => 168456624;
        }
    }

    [Serializable]
    [DataContract]
    public class LeistungsgruppeDto : LeistungsgruppeListDto {
        [DataMember]
        [Display(Order = 2)]
        public IEnumerable<KostenträgerListDto> Kostenträger { get; set; }
    }

    /// <summary>
    /// All business base objects of the four hierarchies, groups and concrete objects together.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BaseObjectsDto {
        /// <summary>
        /// Each array uses the list-base type of its hierarchy, so group entries and concrete
        /// entries can share one array.
        /// </summary>
        [DataMember]
        public KostenartListBaseDto[] Kostenarten { get; set; }
        [DataMember]
        public KostenstelleListBaseDto[] Kostenstellen { get; set; }
        [DataMember]
        public KostenträgerListBaseDto[] Kostenträger { get; set; }
        [DataMember]
        public ProjektListBaseDto[] Projekte { get; set; }
    }

    /// <summary>
    /// Whether a booking counts as income or expense in the financial statement.
    /// </summary>
    [DataContract]
    public enum NBFinanz {
        /// <summary>
        /// Every value carries EnumMember so the data contract can serialize it. Neutral is the
        /// first member, so an unset NBFinanz field reads as Neutral.
        /// </summary>
        [EnumMember]
        Neutral,
        [EnumMember]
        Positiv,
        [EnumMember]
        Negativ,
    }
}
