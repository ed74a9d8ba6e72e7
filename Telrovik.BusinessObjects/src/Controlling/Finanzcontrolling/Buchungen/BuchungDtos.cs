/*
 * Defines the serializable booking transfer objects exchanged with the service. An abstract
 * booking base holds the cost objects, period, amount, text, tags, flags and change data. Concrete
 * subclasses add actual-booking voucher fields or article quantity and price. A separate abstract
 * import-row shape keeps the raw numbers read from a file next to the resolved cost objects.
 * DataContract and DataMember decide what crosses the wire, while Display, Required and DataType
 * give forms their field order, grouping and validation hints. Because the base and element types
 * are abstract, only concrete subclasses can actually be sent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Artikel;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen
{
    /// <summary>
    /// A booking on a cost type and cost centre, optionally on a Kostenträger and a project.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class BuchungDto : Dto, IPreviewDto, IHasAttachments
    {
        /// <summary>
        /// Kostenart and Kostenstelle are the only members marked Required, so data-annotation
        /// validation rejects a booking where either is null, while Kostenträger and Projekt may
        /// stay null. Display orders 1 to 8 in group Stammdaten fix the form order; IstbuchungDto
        /// continues with 9 to 11 in group Beleg, so a new base field needs a number that does not
        /// collide with those.
        /// </summary>
        [DataMember]
        [Required]
        [Display(Order = 1, GroupName = "Stammdaten")]
        public KostenartListDto Kostenart { get; set; }
        [DataMember]
        [Required]
        [Display(Order = 2, GroupName = "Stammdaten")]
        public KostenstelleListDto Kostenstelle { get; set; }
        [DataMember]
        [Display(Order = 3, GroupName = "Stammdaten")]
        public KostenträgerListDto Kostenträger { get; set; }
        [DataMember]
        [Display(Order = 4, GroupName = "Stammdaten")]
        public ProjektListDto Projekt { get; set; }
        /// <summary>
        /// DataType.Date only marks Periode for date-style display; the value stays a full DateTime
        /// and the attribute does not strip its time part.
        /// </summary>
        [DataMember]
        [Display(Order = 5, GroupName = "Stammdaten")]
        [DataType(DataType.Date)]
        public DateTime Periode { get; set; }
        /// <summary>
        /// Betrag is a decimal, so amounts such as 1234.56 keep their exact cents through
        /// serialization; DataType.Currency only affects presentation.
        /// </summary>
        [DataMember]
        [Display(Order = 6, GroupName = "Stammdaten")]
        [DataType(DataType.Currency)]
        public decimal Betrag { get; set; }
        [DataMember]
        [Display(Order = 7, GroupName = "Stammdaten")]
        public string Text { get; set; }
        /// <summary>
        /// Tags is a plain string sequence: null, empty and repeated entries are all representable.
        /// </summary>
        [DataMember]
        [Display(Order = 8, GroupName = "Stammdaten")]
        public IEnumerable<string> Tags { get; set; }
        /// <summary>
        /// Flags has no Display attribute, so it is not placed in the Stammdaten group; its value
        /// may combine both bits of BuchungFlags.
        /// </summary>
        [DataMember]
        public BuchungFlags Flags { get; set; }
        [DataMember]
        public bool IsDeletable { get; set; }
        [DataMember]
        public NBFinanz NBFinanz { get; set; }
        /// <summary>
        /// CreatedAt is nullable but ModifiedAt is not, so an instance whose ModifiedAt was never
        /// set carries DateTime.MinValue rather than null.
        /// </summary>
        [DataMember]
        public DateTime? CreatedAt { get; set; }
        [DataMember]
        public PersonListDto CreatedBy { get; set; }
        [DataMember]
        public DateTime ModifiedAt { get; set; }
        [DataMember]
        public PersonListDto ModifiedBy { get; set; }
        /// <summary>
        /// Attached files and tasks are serialized together with the booking whenever it is sent,
        /// unless they are left null.
        /// </summary>
        [DataMember]
        public IEnumerable<FileDto> AttachedFiles { get; set; }
        [DataMember]
        public IEnumerable<TaskDto> AttachedTasks { get; set; }
    }

    /// <summary>
    /// Special kinds of bookings.
    /// </summary>
    [DataContract]
    [Flags]
    public enum BuchungFlags
    {
        /// <summary>
        /// Each member is its own bit, so Jahresergebnis | Plandeckung gives 3, and
        /// flags.HasFlag(BuchungFlags.Plandeckung) is true for both 2 and 3; None is the empty set,
        /// and HasFlag(None) is true for every value.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        Jahresergebnis = 1,
        /// <summary>
        /// A new member needs the next unused power of two, 4, so that it does not overlap the
        /// existing bits.
        /// </summary>
        [EnumMember]
        Plandeckung = 2,
    }

    /// <summary>
    /// A list of bookings.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BuchungListDto : ListDto<BuchungDto>
    {
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Istbuchung", "Istbuchungen", Gender.Female, IconColorHex = "#5A0033")]
    public class IstbuchungDto : BuchungDto
    {
        /// <summary>
        /// Belegdatum and Buchungsdatum are nullable, unlike the inherited Periode, so an actual
        /// booking may carry neither.
        /// </summary>
        [DataMember]
        [Display(Order = 9, GroupName = "Beleg")]
        [DataType(DataType.Date)]
        public DateTime? Belegdatum { get; set; }
        [DataMember]
        [Display(Order = 10, GroupName = "Beleg")]
        public string Belegnummer { get; set; }
        [DataMember]
        [Display(Order = 11, GroupName = "Beleg")]
        [DataType(DataType.Date)]
        public DateTime? Buchungsdatum { get; set; }
        /// <summary>
        /// RechnungId, Kreditor and Verteilungsart have no Display attribute, so they stay out of
        /// the ordered Beleg group.
        /// </summary>
        [DataMember]
        public int? RechnungId { get; set; }
        [DataMember]
        public string Kreditor { get; set; }
        [DataMember]
        public VerteilungsartListDto Verteilungsart { get; set; }
    }

    /// <summary>
    /// The class derives from BuchungListDto, so its element type remains BuchungDto, and readers
    /// must cast the items to IstbuchungDto.
    /// </summary>
    [Serializable]
    [DataContract]
    public class IstbuchungListDto : BuchungListDto
    {
    }

    /// <summary>
    /// KnownType registers ArtikelforecastbuchungDto with the data contract serializer. A member or
    /// parameter declared as ForecastbuchungDto, such as the SaveForecast argument, can therefore
    /// carry the article subclass.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Forecastbuchung", "Forecastbuchungen", Gender.Female, IconColorHex = "#5A0033")]
    [KnownType(typeof(ArtikelforecastbuchungDto))]
    public class ForecastbuchungDto : PlanungsbuchungDto
    {
    }

    /// <summary>
    /// A plan booking on an article: amount is Menge times the article's price.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ArtikelplanbuchungDto : PlanbuchungDto
    {
        /// <summary>
        /// Einzelpreis is stored on the booking itself, separate from the referenced article. Menge
        /// is an int, so only whole quantities exist; Menge 3 with Einzelpreis 12.50 gives 37.50.
        /// </summary>
        [DataMember]
        public ArtikelListDto Artikel { get; set; }
        [DataMember]
        public int Menge { get; set; }
        [DataMember]
        public decimal Einzelpreis { get; set; }
    }

    /// <summary>
    /// The three article members of ArtikelplanbuchungDto are repeated here because this class
    /// derives from ForecastbuchungDto rather than PlanbuchungDto, so a change to one article shape
    /// has to be made in both.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ArtikelforecastbuchungDto : ForecastbuchungDto
    {
        [DataMember]
        public ArtikelListDto Artikel { get; set; }
        [DataMember]
        public int Menge { get; set; }
        [DataMember]
        public decimal Einzelpreis { get; set; }
    }

    /// <summary>
    /// A booking read from an import file before it is written.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Importbuchung", "Importbuchungen", Gender.Female, IconColorHex = "#5A0033")]
    public abstract class ImportbuchungDto : Dto
    {
        /// <summary>
        /// Unlike BuchungDto, none of the resolved cost objects is Required, so a row whose numbers
        /// were not resolved can still exist with null references and carry its problems in
        /// ValidationErrors. Display orders 10 to 13 place them after Periode, Betrag and Text,
        /// which have 3 to 5.
        /// </summary>
        [DataMember]
        [Display(Order = 10)]
        public KostenartListDto Kostenart { get; set; }
        [DataMember]
        [Display(Order = 11)]
        public KostenstelleListDto Kostenstelle { get; set; }
        [DataMember]
        [Display(Order = 12)]
        public KostenträgerListDto Kostenträger { get; set; }
        [DataMember]
        [Display(Order = 13)]
        public ProjektListDto Projekt { get; set; }
        [DataMember]
        [Display(Order = 3)]
        [DataType(DataType.Date)]
        public DateTime Periode { get; set; }
        [DataMember]
        [Display(Order = 4)]
        [DataType(DataType.Currency)]
        public decimal Betrag { get; set; }
        [DataMember]
        [Display(Order = 5)]
        public string Text { get; set; }
        [DataMember]
        public IEnumerable<string> Tags { get; set; }
        /// <summary>
        /// The numbers of the base objects as read from the import file, before they are resolved.
        /// </summary>
        [DataMember]
        public string ImportKArtNr { get; set; }
        [DataMember]
        public string ImportKStNr { get; set; }
        [DataMember]
        public string ImportKTrNr { get; set; }
        [DataMember]
        public string ImportProjektNr { get; set; }
        /// <summary>
        /// Validation errors travel with the row, so a client can show a row's problems without a
        /// further call.
        /// </summary>
        [DataMember]
        public IEnumerable<ValidationError> ValidationErrors { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ImportbuchungListDto : ListDto<ImportbuchungDto>
    {
        [DataMember]
        public DateTime? LastImportDate { get; set; }
        /// <summary>
        /// True while a server parser is still filling the import list.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Which balance groups the controlling overview shows.
    /// </summary>
    [DataContract]
    public enum BusinessBaseControllingBilanzgruppeFilter
    {
        /// <summary>
        /// The explicit values 0 to 3 keep each member's number stable if members are reordered;
        /// Alle is 0 and therefore the value of an unset field of this type.
        /// </summary>
        [EnumMember]
        Alle = 0,
        [EnumMember]
        Bilanz = 1,
        [EnumMember]
        GuV = 2,
        [EnumMember]
        PlanlagerhandelUndBestand = 3,
    }
}
