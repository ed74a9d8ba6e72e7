/*
 * Describes cost allocations and the distribution keys they use. An allocation preview names its
 * source object, allocation cost type, kind and basis. The abstract full allocation adds weighted
 * targets, and one concrete subclass per kind adds that kind's settings. Distribution keys hold
 * per-target values for either cost centres or Kostenträger. The remaining types report check
 * errors, calculation progress and cost-centre sums still unallocated. Only concrete subclasses
 * can travel where the abstract UmlageDto or SchlüsselwertDto is declared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;

namespace Telrovik.BusinessObjects.Controlling.Umlagen
{
    /// <summary>
    /// An allocation (Umlage) that moves costs from a source to its targets.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Umlage", "Umlagen", Gender.Female)]
    public class UmlagePreviewDto : Dto
    {
        /// <summary>
        /// Display orders 1 to 4 put Name, Reihenfolge, Quelle and Umlagenkostenart in that
        /// sequence; Art and Basis have no Display attribute.
        /// </summary>
        [DataMember]
        [Required]
        [Display(Order = 1)]
        public string Name { get; set; }
        [DataMember]
        [Display(Order = 2)]
        public int Reihenfolge { get; set; }
        [DataMember]
        [Display(Order = 3)]
        public BusinessBaseObjectListDto Quelle { get; set; }
        [DataMember]
        [Display(Order = 4)]
        public KostenartListDto Umlagenkostenart { get; set; }
        [DataMember]
        public UmlageArt Art { get; set; }
        [DataMember]
        public BasisDto Basis { get; set; }
        public override string ToString() => Name;
        /// <summary>
        /// UmlageArt is nested, so outside this class it is written UmlagePreviewDto.UmlageArt. Its
        /// members have no explicit values and number 0 to 6 in declaration order, so inserting a
        /// member shifts every later number, while the data contract sends member names, which
        /// makes renaming a contract change.
        /// </summary>
        [DataContract]
        public enum UmlageArt
        {
            [EnumMember] KostenstelleKostenstelle,
            [EnumMember] KoppelumlageResUmlageMat,
            [EnumMember] KostenstelleKostentraeger,
            [EnumMember] KostentraegerKostentreger,
            [EnumMember] ProjektKostenstelle,
            [EnumMember] ProjektProjekt,
            [EnumMember] Gehalt
        }
    }

    [Serializable]
    [DataContract]
    public abstract class UmlageDto : UmlagePreviewDto
    {
        /// <summary>
        /// Targets has no element rule: a null, empty or duplicate-target sequence, and any sum of
        /// Percentage values, passes these types unchanged.
        /// </summary>
        [DataMember]
        public IEnumerable<UmlageTarget> Targets { get; set; }
    }

    /// <summary>
    /// Nothing in these types ties Art to the runtime subclass, so the two are set independently
    /// and must be kept consistent by whoever builds the object.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KStKStUmlageDto : UmlageDto
    {
        [DataMember]
        public VerteilungsschlüsselListDto Verteilungsschlüssel { get; set; }
    }

    [Serializable]
    [DataContract]
    public class KStKTrUmlageDto : UmlageDto
    {
        [DataMember]
        public IEnumerable<KostenartListDto> Kostenarten { get; set; }
        [DataMember]
        public VerteilungsschlüsselListDto Verteilungsschlüssel { get; set; }
    }

    [Serializable]
    [DataContract]
    public class KTrKTrUmlageDto : UmlageDto
    {
        [DataMember]
        public IEnumerable<KostenträgerListDto> Kostenträger { get; set; }
        [DataMember]
        public VerteilungsschlüsselListDto Verteilungsschlüssel { get; set; }
    }

    /// <summary>
    /// Unlike KStKStUmlageDto, this class has no Verteilungsschlüssel member, only a cost type
    /// list.
    /// </summary>
    [Serializable]
    [DataContract]
    public class VariableKStKStUmlageDto : UmlageDto
    {
        [DataMember]
        public IEnumerable<KostenartListDto> Kostenarten { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ProjektKStUmlageDto : UmlageDto
    {
        [DataMember]
        public KostenstelleListDto Ziel { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ProjektProjektUmlageDto : UmlageDto
    {
        [DataMember]
        public IEnumerable<ProjektListDto> Projekte { get; set; }
    }

    /// <summary>
    /// Two cost types and three exclusion lists; null and empty exclusion lists are both
    /// representable.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GehaltsumlageDto : UmlageDto
    {
        [DataMember]
        public KostenartListDto AdministrativeKostenart { get; set; }
        [DataMember]
        public KostenartListDto ProduktiveKostenart { get; set; }
        [DataMember]
        public IEnumerable<KostenstelleListDto> AusgeschlosseneKostenstellen { get; set; }
        [DataMember]
        public IEnumerable<KostenträgerListDto> AusgeschlosseneKostenträger { get; set; }
        [DataMember]
        public IEnumerable<ProjektListDto> AusgeschlosseneProjekte { get; set; }
    }

    /// <summary>
    /// One target of an allocation with its share.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UmlageTarget
    {
        /// <summary>
        /// UmlageTarget derives from no DTO base, so it has no id of its own and exists only inside
        /// an allocation's Targets; Percentage is a free decimal with no range enforced.
        /// </summary>
        [DataMember]
        public BusinessBaseObjectListDto Target { get; set; }
        [DataMember]
        public decimal Percentage { get; set; }
    }

    [Serializable]
    [DataContract]
    public class UmlageEditorDto : EditorDto<UmlageDto>
    {
        /// <summary>
        /// Each cost object kind appears twice, as list DTOs and as list base DTOs; the property
        /// names are the wire names, so renaming them changes the contract.
        /// </summary>
        [DataMember]
        public IEnumerable<VerteilungsschlüsselListDto> Verteilungsschlüssel { get; set; }
        [DataMember]
        public IEnumerable<KostenartListDto> Kostenarts { get; set; }
        [DataMember]
        public IEnumerable<KostenartListBaseDto> KostenartBases { get; set; }
        [DataMember]
        public IEnumerable<KostenstelleListDto> Kostenstelles { get; set; }
        [DataMember]
        public IEnumerable<KostenstelleListBaseDto> KostenstelleBases { get; set; }
        [DataMember]
        public IEnumerable<KostenträgerListDto> Kostenträgers { get; set; }
        [DataMember]
        public IEnumerable<KostenträgerListBaseDto> KostenträgerBases { get; set; }
        [DataMember]
        public IEnumerable<ProjektListDto> Projekts { get; set; }
        [DataMember]
        public IEnumerable<ProjektListBaseDto> ProjektBases { get; set; }
    }

    [Serializable]
    [DataContract]
    public class UmlagePreviewListDto : ListDto<UmlagePreviewDto>
    {
        [DataMember]
        public BasisDto Basis { get; set; }
        /// <summary>
        /// The two basis collections are arrays rather than sequences; KapazitätenStatus is a
        /// nullable bool with three states, and LastCalculation stays null when unset.
        /// </summary>
        [DataMember]
        public BasisDto[] AvailableBasis { get; set; }
        [DataMember]
        public BasisDto[] KapazitätenCompleteBases { get; set; }
        [DataMember]
        public bool? KapazitätenStatus { get; set; }
        [DataMember]
        public DateTime? LastCalculation { get; set; }
    }

    /// <summary>
    /// A distribution key: fixed shares of cost centres (Stelle) or Kostenträger (Träger).
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Verteilungsschlüssel", "Verteilungsschlüssel", Gender.Male)]
    public class VerteilungsschlüsselListDto : Dto
    {
        [DataMember]
        [Required]
        [Display(Order = 1)]
        public string Name { get; set; }
        [DataMember]
        public VerteilungsschlüsselType Type { get; set; }
        public override string ToString() => Name;
    }

    [Serializable]
    [DataContract]
    public class VerteilungsschlüsselPreviewDto : VerteilungsschlüsselListDto
    {
        [DataMember]
        public IEnumerable<UmlagePreviewDto> Umlagen { get; set; }
    }

    [Serializable]
    [DataContract]
    public class VerteilungsschlüsselDto : VerteilungsschlüsselPreviewDto
    {
        [DataMember]
        public BasisDto Basis { get; set; }
        /// <summary>
        /// Schlüsselwerte is declared with the abstract SchlüsselwertDto, so each element must be
        /// one of the concrete value classes and known to the serializer.
        /// </summary>
        [DataMember]
        public IEnumerable<SchlüsselwertDto> Schlüsselwerte { get; set; }
    }

    [Serializable]
    [DataContract]
    public class VerteilungsschlüsselEditorDto : EditorDto<VerteilungsschlüsselDto>
    {
        [DataMember]
        public VerteilungsschlüsselDto Verteilungsschlüssel { get; set; }
        [DataMember]
        public BusinessBaseObjectListDto[] Ziele { get; set; }
    }

    /// <summary>
    /// No explicit values are set: Kostenstellenschlüssel is 0, and therefore the value of an unset
    /// Type, and Kostenträgerschlüssel is 1.
    /// </summary>
    [DataContract]
    public enum VerteilungsschlüsselType
    {
        [EnumMember]
        Kostenstellenschlüssel,
        [EnumMember]
        Kostenträgerschlüssel,
    }

    [Serializable]
    [DataContract]
    public abstract class SchlüsselwertDto : MinimalDto
    {
        /// <summary>
        /// Wert is a plain decimal; no range or sum rule is enforced on the values of a key.
        /// </summary>
        [DataMember]
        public decimal Wert { get; set; }
    }

    [Serializable]
    [DataContract]
    public class KostenstellenschlüsselwertDto : SchlüsselwertDto
    {
        /// <summary>
        /// Each concrete value class types its Ziel for one kind of target, so a cost centre value
        /// cannot hold a Kostenträger.
        /// </summary>
        [DataMember]
        public KostenstelleListDto Ziel { get; set; }
    }

    [Serializable]
    [DataContract]
    public class KostenträgerschlüsselwertDto : SchlüsselwertDto
    {
        [DataMember]
        public KostenträgerListDto Ziel { get; set; }
    }

    [Serializable]
    [DataContract]
    public class VerteilungsschlüsselPreviewListDto : ListDto<VerteilungsschlüsselPreviewDto>
    {
    }

    /// <summary>
    /// How the allocation extrapolates months without actual values.
    /// </summary>
    [DataContract]
    public enum Hochrechnung
    {
        /// <summary>
        /// Keine is 0, and therefore the default; EinzelmonatHochrechnen is 1.
        /// </summary>
        [EnumMember]
        Keine,
        [EnumMember]
        EinzelmonatHochrechnen,
    }

    /// <summary>
    /// The errors that keep the allocations of a basis from being calculated.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UmlageCheckResult
    {
        /// <summary>
        /// The three error arrays are independent of one another, and the type does not fix whether
        /// an error-free result uses null or empty arrays, so readers should handle both.
        /// </summary>
        [DataMember]
        public Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätsverteilungError[] KapazitätsverteilungErrors { get; set; }
        [DataMember]
        public VerteilungsschlüsselError[] VerteilungsschlüsselErrors { get; set; }
        [DataMember]
        public UmlagePreviewDto[] UmlageErrors { get; set; }
    }

    [Serializable]
    [DataContract]
    public class VerteilungsschlüsselError
    {
        /// <summary>
        /// Verteilungsschlüssel is a concrete List, unlike the IEnumerable members elsewhere;
        /// Errors holds plain strings for the one BaseObject.
        /// </summary>
        [DataMember]
        public List<VerteilungsschlüsselListDto> Verteilungsschlüssel { get; set; }
        [DataMember]
        public BusinessBaseObjectListDto BaseObject { get; set; }
        [DataMember]
        public IEnumerable<string> Errors { get; set; }
    }

    /// <summary>
    /// State of the running allocation; Progress is null once the calculation has ended.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UmlageCalculationStatus
    {
        [DataMember]
        public BasisDto Basis { get; set; }
        /// <summary>
        /// Error and Progress are separate members, so a status can report an error and a progress
        /// value at the same time.
        /// </summary>
        [DataMember]
        public ErrorInfo Error { get; set; }
        [DataMember]
        public double? Progress { get; set; }
    }

    /// <summary>
    /// The sum of a cost centre that has not been allocated yet.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KostenstellenSummeDto : KostenstelleListDto
    {
        /// <summary>
        /// Deriving from KostenstelleListDto makes each entry a full cost centre list item with
        /// Summe added, usable wherever that type is expected.
        /// </summary>
        [DataMember]
        public decimal Summe { get; set; }
    }

    [Serializable]
    [DataContract]
    public class KostenstellenSummeListDto : ListDto<KostenstellenSummeDto>
    {
    }
}
