/*
 * Data contracts for positions of the Finanzrechnung and their levels (Finanzpositionsebene),
 * built in the same list, preview and full layers as the balance sheet positions. A full
 * FinanzpositionDto lists its assignments to cost types, and each assignment uses Inhalt to say
 * which part of the values counts. Levels implement IBusinessBaseSummeDto and add no fields. The
 * editor DTO brings along the cost types from which assignments can be picked.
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

namespace Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition
{
    /// <summary>
    /// A position of the financial statement (Finanzrechnung), fed by cost types through
    /// Finanzpositionszuordnungen.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Finanzposition", "Finanzpositionen", Gender.Female)]
    public abstract class FinanzpositionListBaseDto : BusinessBaseObjectListDto
    {
        /// <summary>
        /// Beides is the first member, so an unset Vorzeichen reads as Beides.
        /// </summary>
        [DataMember]
        public Vorzeichen Vorzeichen { get; set; }
        /// <summary>
        /// Order 4 places Präfix after Kurzbezeichnung (order 3) in the Stammdaten section.
        /// </summary>
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 4)]
        public string Präfix { get; set; }
        [DataMember]
        [Display(GroupName = "Steuerung", Order = 1, Name = "In Finanzrechnung anzeigen")]
        public bool AnzeigenFinanzrechnung { get; set; }
        [DataMember]
        [Display(GroupName = "Steuerung", Order = 2, Name = "Summenzeile")]
        public bool HasFooterSum { get; set; }
        /// <summary>
        /// Unlike the two flags above, this one has no Display attribute, so it gets no label or
        /// order in the Steuerung section.
        /// </summary>
        [DataMember]
        public bool ForceShow { get; set; }
    }

    [Serializable]
    [DataContract]
    public class FinanzpositionListDto : FinanzpositionListBaseDto, IBusinessBaseBebuchbarDto
    {
    }

    [Serializable]
    [DataContract]
    public abstract class FinanzpositionPreviewBaseDto : FinanzpositionListBaseDto, INotDeletable
    {
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 3)]
        public string Kurzbezeichnung { get; set; }
        [DataMember]
        public bool IsDeletable { get; set; }
        [DataMember]
        public DateTime? DeletedAt { get; set; }
        [DataMember]
        public PersonListDto DeletedBy { get; set; }
    }

    [Serializable]
    [DataContract]
    public abstract class FinanzpositionBaseDto : FinanzpositionPreviewBaseDto, IBusinessBaseObjectDto
    {
    }

    [Serializable]
    [DataContract]
    public class FinanzpositionPreviewDto : FinanzpositionPreviewBaseDto, IBusinessBaseBebuchbarDto
    {
    }

    [Serializable]
    [DataContract]
    public class FinanzpositionDto : FinanzpositionBaseDto, IBusinessBaseBebuchbarDto
    {
        /// <summary>
        /// Each entry pairs a KostenartListDto with an Inhalt that selects which amounts of that
        /// cost type are taken.
        /// </summary>
        [DataMember]
        public IEnumerable<FinanzpositionszuordnungKostenartDto> Kostenartzuordnungen { get; set; }
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Finanzpositionsebene", "Finanzpositionsebenen", Gender.Female)]
    public class FinanzpositionsebeneListDto : FinanzpositionListBaseDto, IBusinessBaseSummeDto
    {
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Finanzpositionsebene", "Finanzpositionsebenen", Gender.Female)]
    public class FinanzpositionsebenePreviewDto : FinanzpositionPreviewBaseDto, IBusinessBaseSummeDto
    {
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Finanzpositionsebene", "Finanzpositionsebenen", Gender.Female)]
    public class FinanzpositionsebeneDto : FinanzpositionBaseDto, IBusinessBaseSummeDto
    {
    }

    [Serializable]
    [DataContract]
    public class FinanzpositionEditorDto : BusinessBaseObjectEditorDto<FinanzpositionBaseDto, FinanzpositionsebeneListDto>
    {
        /// <summary>
        /// The element type matches FinanzpositionszuordnungKostenartDto.Kostenart, so assignments
        /// can be built from these entries.
        /// </summary>
        [DataMember]
        public IEnumerable<Telrovik.BusinessObjects.Business.Kostenart.KostenartListDto> Kostenarten { get; set; }
    }

    [DataContract]
    public enum Vorzeichen
    {
        [EnumMember]
        Beides,
        [EnumMember]
        Positiv,
        [EnumMember]
        Negativ,
    }

    /// <summary>
    /// Assigns a cost type to a financial position, with what part of its values is taken.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FinanzpositionszuordnungDto : MinimalDto
    {
        [DataMember]
        public ZuordnungInhalt Inhalt { get; set; }
        /// <summary>
        /// Values are explicit, with None = 0, so an assignment whose Inhalt was never set reads as
        /// None. There is no DataContract attribute, so the enum serializes like an ordinary enum,
        /// by member name.
        /// </summary>
        public enum ZuordnungInhalt
        {
            None = 0,
            Saldo = 1,
            Soll = 2,
            Haben = 3,
            Beides = 4
        }
    }

    [Serializable]
    [DataContract]
    public class FinanzpositionszuordnungKostenartDto : FinanzpositionszuordnungDto
    {
        [DataMember]
        public KostenartListDto Kostenart { get; set; }
    }

    /// <summary>
    /// Links to a Finanzposition instead of a cost type and shares the same Inhalt choice as the
    /// cost type assignment.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FinanzpositionszuordnungFinanzpositionDto : FinanzpositionszuordnungDto
    {
        [DataMember]
        public FinanzpositionListDto Finanzposition { get; set; }
    }
}
