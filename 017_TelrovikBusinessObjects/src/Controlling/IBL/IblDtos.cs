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
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.BusinessObjects.Controlling.IBL
{
    /// <summary>
    /// Kind of internal service that can be charged to other cost centres.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Verteilungsart", "Verteilungsarten", Gender.Female)]
    public class VerteilungsartListDto : Dto
    {
        [DataMember]
        [Required]
        [Display(Order = 1)]
        public string Name { get; set; }
        public override string ToString() => Name;
    }

    [Serializable]
    [DataContract]
    public class VerteilungsartDto : VerteilungsartListDto
    {
        [DataMember]
        [Display(Order = 2)]
        public KostenartListDto Kostenart { get; set; }
    }

    [Serializable]
    [DataContract]
    public class VerteilungsartList : ListDto<VerteilungsartDto>
    {
    }

    /// <summary>
    /// An actual booking that is redistributed to other cost objects (Belastungen).
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Umverteilung", "Umverteilungen", Gender.Female)]
    public class UmverteilungPreviewDto : IstbuchungDto
    {
        [DataMember]
        public VerteilungsartListDto Verteilungsart { get; set; }
    }

    [Serializable]
    [DataContract]
    public class UmverteilungDto : UmverteilungPreviewDto
    {
        [DataMember]
        public IEnumerable<BelastungsbuchungDto> Belastungen { get; set; }
    }

    [Serializable]
    [DataContract]
    public class BelastungsbuchungDto : MinimalDto
    {
        [DataMember]
        public KostenstelleListDto Kostenstelle { get; set; }
        [DataMember]
        public KostenträgerListDto Kostenträger { get; set; }
        [DataMember]
        public ProjektListDto Projekt { get; set; }
        [DataMember]
        public decimal Betrag { get; set; }
    }

    [Serializable]
    [DataContract]
    public class UmverteilungEditorDto : EditorDto<UmverteilungDto>
    {
        [DataMember]
        public IEnumerable<VerteilungsartDto> Verteilungsarten { get; set; }
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Auftragsart", "Auftragsarten", Gender.Female)]
    public class AuftragsartListDto : Dto
    {
        [DataMember]
        [Required]
        [Display(Order = 1)]
        public string Name { get; set; }
        public override string ToString() => Name;
    }

    [Serializable]
    [DataContract]
    public class AuftragsartPreviewDto : AuftragsartListDto
    {
        [DataMember]
        public KostenartListDto Kostenart { get; set; }
        [DataMember]
        public KostenstelleListDto Kostenstelle { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AuftragsartDto : AuftragsartPreviewDto
    {
        [DataMember]
        public IEnumerable<LeistungsartDto> Leistungsarten { get; set; }
        [DataMember]
        public IEnumerable<AnweisungsartDto> Anweisungsarten { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AuftragsartEditorDto : EditorDto<AuftragsartDto>
    {
    }

    [Serializable]
    [DataContract]
    public class LeistungsartDto : MinimalDto
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public decimal Preis { get; set; }
        public override string ToString() => Name;
    }

    [Serializable]
    [DataContract]
    public class AnweisungsartDto : MinimalDto
    {
        [DataMember]
        public string Name { get; set; }
        public override string ToString() => Name;
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Auftrag", "Aufträge", Gender.Male)]
    public class AuftragPreviewDto : Dto
    {
        [DataMember]
        public string Nummer { get; set; }
        [DataMember]
        public string Bezeichnung { get; set; }
        [DataMember]
        public AuftragsartListDto Auftragsart { get; set; }
        [DataMember]
        public KostenstelleListDto Kostenstelle { get; set; }
        [DataMember]
        public KostenträgerListDto Kostenträger { get; set; }
        [DataMember]
        public ProjektListDto Projekt { get; set; }
        [DataMember]
        public DateTime? Abschlussdatum { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AuftragDto : AuftragPreviewDto
    {
        [DataMember]
        public IEnumerable<AuftragsleistungDto> Leistungen { get; set; }
        [DataMember]
        public IEnumerable<AuftragsausführungDto> Ausführungen { get; set; }
        [DataMember]
        public decimal Arbeitszeit { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AuftragEditorDto : EditorDto<AuftragDto>
    {
    }

    [Serializable]
    [DataContract]
    public class AuftragsleistungDto : MinimalDto
    {
        [DataMember]
        public LeistungsartDto Leistungsart { get; set; }
        [DataMember]
        public decimal Menge { get; set; }
        [DataMember]
        public decimal Preis { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AuftragsausführungDto : MinimalDto
    {
        [DataMember]
        public AnweisungsartDto Ausführungsart { get; set; }
        [DataMember]
        public DateTime Datum { get; set; }
        [DataMember]
        public string Bemerkung { get; set; }
    }
}
