/*
 * Data contracts for balance sheet positions and the levels (Bilanzpositionsebene) that group
 * them, in the same list, preview and full layers as the other business objects. Bookable
 * positions implement IBusinessBaseBebuchbarDto and add an account side. Levels implement
 * IBusinessBaseSummeDto, add no fields, and redeclare EntityDisplay so they show under their own
 * name. The editor DTO is parameterised with the editable base type and the level list type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition
{
    /// <summary>
    /// A position of the balance sheet or the profit and loss account; positions form a tree under
    /// their levels (Bilanzpositionsebene).
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Bilanzposition", "Bilanzpositionen", Gender.Female)]
    public abstract class BilanzpositionListBaseDto : BusinessBaseObjectListDto
    {
        /// <summary>
        /// Every position and level carries its group. Aktiva is the first member, so an unset
        /// Gruppe reads as Aktiva.
        /// </summary>
        [DataMember]
        public Bilanzgruppe Gruppe { get; set; }
        [DataMember]
        [Display(GroupName = "Steuerung", Order = 2, Name = "Summenzeile")]
        public bool HasFooterSum { get; set; }
        /// <summary>
        /// This nested enum has no DataContract attribute, so the serializer treats it as an
        /// ordinary enum with all its members.
        /// </summary>
        public enum Bilanzgruppe
        {
            Aktiva,
            Passiva,
            GuV,
            Umlage,
            Aufwand,
            Ertrag,
            Neutral
        }
    }

    [Serializable]
    [DataContract]
    public class BilanzpositionListDto : BilanzpositionListBaseDto, IBusinessBaseBebuchbarDto
    {
        /// <summary>
        /// Only the bookable types declare Seite, so levels have no account side.
        /// </summary>
        [DataMember]
        public Kontenseite Seite { get; set; }
    }

    [Serializable]
    [DataContract]
    public abstract class BilanzpositionPreviewBaseDto : BilanzpositionListBaseDto, INotDeletable
    {
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 3)]
        public string Kurzbezeichnung { get; set; }
        /// <summary>
        /// Order 1 places Deckungsbeitrag before the inherited HasFooterSum (order 2) in the
        /// Steuerung section.
        /// </summary>
        [DataMember]
        [Display(GroupName = "Steuerung", Order = 1)]
        public bool Deckungsbeitrag { get; set; }
        [DataMember]
        public DateTime? DeletedAt { get; set; }
        [DataMember]
        public PersonListDto DeletedBy { get; set; }
    }

    [Serializable]
    [DataContract]
    public abstract class BilanzpositionBaseDto : BilanzpositionPreviewBaseDto, IBusinessBaseObjectDto
    {
    }

    [Serializable]
    [DataContract]
    public class BilanzpositionPreviewDto : BilanzpositionPreviewBaseDto, IBusinessBaseBebuchbarDto
    {
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 4)]
        public Kontenseite Seite { get; set; }
    }

    [Serializable]
    [DataContract]
    public class BilanzpositionDto : BilanzpositionBaseDto, IBusinessBaseBebuchbarDto
    {
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 4)]
        public Kontenseite Seite { get; set; }
        /// <summary>
        /// ReadOnly(true) marks the property read-only for editing UIs. It still has a setter and
        /// [DataMember], so it is serialized in both directions.
        /// </summary>
        [DataMember]
        [ReadOnly(true)]
        public IEnumerable<KostenartListDto> AktiveKostenartzuordnungen { get; set; }
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Bilanzpositionsebene", "Bilanzpositionsebenen", Gender.Female)]
    public class BilanzpositionsebeneListDto : BilanzpositionListBaseDto, IBusinessBaseSummeDto
    {
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Bilanzpositionsebene", "Bilanzpositionsebenen", Gender.Female)]
    public class BilanzpositionsebenePreviewDto : BilanzpositionPreviewBaseDto, IBusinessBaseSummeDto
    {
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Bilanzpositionsebene", "Bilanzpositionsebenen", Gender.Female)]
    public class BilanzpositionsebeneDto : BilanzpositionBaseDto, IBusinessBaseSummeDto
    {
    }

    [Serializable]
    [DataContract]
    public class BilanzpositionEditorDto : BusinessBaseObjectEditorDto<BilanzpositionBaseDto, BilanzpositionsebeneListDto>
    {
    }

    /// <summary>
    /// Side of an account.
    /// </summary>
    [DataContract]
    public enum Kontenseite
    {
        /// <summary>
        /// Soll is the first member, so an unset Kontenseite reads as Soll.
        /// </summary>
        [EnumMember]
        Soll,
        [EnumMember]
        Haben,
    }
}
