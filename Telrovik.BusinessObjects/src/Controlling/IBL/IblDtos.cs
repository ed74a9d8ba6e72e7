/*
 * Carries the data contracts for internal service charging: service kinds bound to a cost centre
 * and cost type, redistributions that split an actual booking into per-target charges, order kinds
 * with their service and instruction catalogues, and orders with their service lines and
 * executions. Preview and full DTOs are layered by inheritance, so a detailed type can stand
 * wherever its list or preview type is expected. The editor DTOs add collections of cost objects
 * and kinds next to their EditorDto base.
 */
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
using Telrovik.BusinessObjects.Staff;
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
        /// <summary>
        /// Name is Required, and ToString returns it unchanged, so controls that render items
        /// through ToString show the name, and an instance without a name returns null.
        /// </summary>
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
        /// <summary>
        /// Kostenstelle has no Display attribute while Kostenart has order 2, so only the cost type
        /// follows the name in ordered views.
        /// </summary>
        [DataMember]
        public KostenstelleListDto Kostenstelle { get; set; }
        [DataMember]
        [Display(Order = 2)]
        public KostenartListDto Kostenart { get; set; }
    }

    [Serializable]
    [DataContract]
    public class VerteilungsartList : ListDto<VerteilungsartDto>
    {
        /// <summary>
        /// The DataMember names default to the property names, so renaming Kostenarts or
        /// Kostenstelles changes the wire contract.
        /// </summary>
        [DataMember]
        public IEnumerable<KostenartListDto> Kostenarts { get; set; }
        [DataMember]
        public IEnumerable<KostenstelleListDto> Kostenstelles { get; set; }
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
        /// <summary>
        /// Each Belastungsbuchung carries its own cost objects and amount; these types enforce no
        /// relation between those amounts and the inherited Betrag.
        /// </summary>
        [DataMember]
        public IEnumerable<Belastungsbuchung> Belastungen { get; set; }
    }

    [Serializable]
    [DataContract]
    public class Belastungsbuchung : MinimalDto
    {
        /// <summary>
        /// The class derives from MinimalDto rather than Dto and has no Kostenart, so a charge line
        /// names only where its amount goes.
        /// </summary>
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
        /// <summary>
        /// CurrentYear is a plain int with no range check, and Kostenträgerrelevanz arrives in the
        /// same response as the lists.
        /// </summary>
        [DataMember]
        public int CurrentYear { get; set; }
        [DataMember]
        public IEnumerable<KostenstelleListDto> Kostenstellen { get; set; }
        [DataMember]
        public IEnumerable<KostenträgerListDto> Kostenträger { get; set; }
        [DataMember]
        public Kostenträgerrelevanz Kostenträgerrelevanz { get; set; }
        [DataMember]
        public IEnumerable<ProjektListDto> Projekte { get; set; }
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
        /// <summary>
        /// These are the catalogues of an order kind; AuftragsleistungDto.Leistungsart and
        /// AuftragsausführungDto.Ausführungsart hold entries of exactly these types.
        /// </summary>
        [DataMember]
        public IEnumerable<LeistungsartDto> Leistungsarten { get; set; }
        [DataMember]
        public IEnumerable<AnweisungsartDto> Anweisungsarten { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AuftragsartEditorDto : EditorDto<AuftragsartDto>
    {
        [DataMember]
        public IEnumerable<KostenartListDto> Kostenarten { get; set; }
        [DataMember]
        public IEnumerable<KostenstelleListDto> Kostenstellen { get; set; }
    }

    [Serializable]
    [DataContract]
    public class LeistungsartDto : MinimalDto
    {
        [DataMember]
        public int Order { get; set; }
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// The price of a kind is independent of AuftragsleistungDto.Preis, so an order line keeps
        /// its own price next to the kind it references.
        /// </summary>
        [DataMember]
        public decimal Preis { get; set; }
        public override string ToString() => Name;
    }

    [Serializable]
    [DataContract]
    public class AnweisungsartDto : MinimalDto
    {
        [DataMember]
        public int Order { get; set; }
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
        public PersonListDto Auftraggeber { get; set; }
        [DataMember]
        public string Bemerkung { get; set; }
        [DataMember]
        public IEnumerable<AuftragsleistungDto> Leistungen { get; set; }
        [DataMember]
        public IEnumerable<AuftragsausführungDto> Ausführungen { get; set; }
        /// <summary>
        /// Arbeitszeit is a decimal, so fractional values such as 1.5 are kept exactly.
        /// </summary>
        [DataMember]
        public decimal Arbeitszeit { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AuftragEditorDto : EditorDto<AuftragDto>
    {
        /// <summary>
        /// Leistungen and Ausführungen here hold the catalogue types LeistungsartDto and
        /// AnweisungsartDto. The same-named members of AuftragDto hold per-order
        /// AuftragsleistungDto and AuftragsausführungDto rows, so code copying between editor and
        /// order must not mix them up.
        /// </summary>
        [DataMember]
        public bool IsAuftragnehmer { get; set; }
        [DataMember]
        public IEnumerable<LeistungsartDto> Leistungen { get; set; }
        [DataMember]
        public IEnumerable<AnweisungsartDto> Ausführungen { get; set; }
        [DataMember]
        public IEnumerable<PersonListDto> Auftraggeber { get; set; }
        [DataMember]
        public IEnumerable<KostenträgerListDto> Kostenträger { get; set; }
        [DataMember]
        public IEnumerable<KostenstelleListDto> Kostenstellen { get; set; }
        [DataMember]
        public IEnumerable<ProjektListDto> Projekte { get; set; }
        [DataMember]
        public Kostenträgerrelevanz Kostenträgerrelevanz { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AuftragsleistungDto : MinimalDto
    {
        /// <summary>
        /// Menge and Preis are both decimal, unlike the int Menge of article bookings, so
        /// fractional quantities are allowed and a product such as 2.5 × 40.00 = 100.00 stays
        /// exact.
        /// </summary>
        [DataMember]
        public int Los { get; set; }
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
        /// <summary>
        /// Datum is a non-nullable DateTime, so every execution carries a date, DateTime.MinValue
        /// if unset; Bemerkung and Erläuterung are two independent free texts.
        /// </summary>
        [DataMember]
        public AnweisungsartDto Ausführungsart { get; set; }
        [DataMember]
        public DateTime Datum { get; set; }
        [DataMember]
        public string Bemerkung { get; set; }
        [DataMember]
        public string Erläuterung { get; set; }
    }
}
