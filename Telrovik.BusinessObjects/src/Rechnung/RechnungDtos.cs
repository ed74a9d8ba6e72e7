/*
 * Data contracts for incoming invoices and their audit workflow. RechnungPreviewDto carries what
 * lists and the preview need: the creditor, amounts, payment data, current audit step, splits,
 * discount limits, results, deferral or rejection, the escalation and permission flags.
 * RechnungDto extends it with payment method, note and history. Each split (AufteilungDto) has its
 * own results and history, and every result points to the PrüfungInfo step it belongs to. The
 * enums fix the values that travel over the wire, several of them as byte-sized bit masks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung.Eskalation;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Rechnung
{
    /// <summary>
    /// An incoming invoice as lists and the preview show it, with its state in the audit workflow.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Rechnung", "Rechnungen", Gender.Female)]
    public class RechnungPreviewDto : Dto, Business.IHasTags
    {
        /// <summary>
        /// Display attributes give these fields the order 1 to 11 within the groups Kreditor,
        /// Rechnung and Zahlung; properties without a Display attribute carry no such order.
        /// </summary>
        [DataMember]
        [Display(Order = 1, GroupName = "Kreditor")]
        public string Name { get; set; }
        /// <summary>
        /// IdentNr is nullable here, unlike KreditorDto.IdentNr, and a null value prints as nothing
        /// in NameAndIdentNr.
        /// </summary>
        [DataMember]
        [Display(Order = 2, GroupName = "Kreditor", Name = "Kreditornummer")]
        public int? IdentNr { get; set; }
        [DataMember]
        [Required]
        [Display(Order = 3, GroupName = "Rechnung")]
        public string Rechnungsnummer { get; set; }
        [DataMember]
        [Display(Order = 4, GroupName = "Rechnung")]
        [DataType(DataType.Date)]
        public DateTime Rechnungsdatum { get; set; }
        [DataMember]
        [Display(Order = 5, GroupName = "Rechnung")]
        public string Sequenznummer { get; set; }
        [DataMember]
        [Display(Order = 6, GroupName = "Rechnung")]
        [DataType(DataType.Currency)]
        public decimal Betrag { get; set; }
        [DataMember]
        [Display(Order = 7, GroupName = "Rechnung")]
        public string Währung { get; set; }
        [DataMember]
        [Display(Order = 8, GroupName = "Rechnung")]
        public string Buchungstext { get; set; }
        /// <summary>
        /// Rechnungsdatum is a value type and reads as DateTime.MinValue when unset, while
        /// Buchungsdatum is nullable.
        /// </summary>
        [DataMember]
        [DataType(DataType.Date)]
        public DateTime? Buchungsdatum { get; set; }
        [DataMember]
        [Display(Order = 9, GroupName = "Zahlung")]
        public string IBAN { get; set; }
        [DataMember]
        [Display(Order = 10, GroupName = "Zahlung")]
        public string BIC { get; set; }
        /// <summary>
        /// Being a byte, Zahlungsfrist is limited to 0 through 255, or null.
        /// </summary>
        [DataMember]
        [Display(Order = 11, GroupName = "Zahlung")]
        public byte? Zahlungsfrist { get; set; }
        [DataMember]
        public bool IsNetto { get; set; }
        [DataMember]
        public bool AnFiBuÜbermittelt { get; set; }
        [DataMember]
        public KostenstelleListDto Abteilung { get; set; }
        [DataMember]
        public PersonListDto Verantwortlicher { get; set; }
        [DataMember]
        public PrüfungInfo Prüfung { get; set; }
        [DataMember]
        public DateTime? WorkflowStart { get; set; }
        [DataMember]
        public IEnumerable<string> Tags { get; set; }
        [DataMember]
        public IEnumerable<AufteilungDto> Aufteilungen { get; set; }
        [DataMember]
        public IEnumerable<SkontogrenzeDto> Skontogrenzen { get; set; }
        [DataMember]
        public IEnumerable<PrüfungsergebnisDto> Prüfungsergebnisse { get; set; }
        [DataMember]
        public RückstellungInfo RückstellungInfo { get; set; }
        [DataMember]
        public RejectedInfo RejectedInfo { get; set; }
        [DataMember]
        public int MinimumNumberOfRemainingPrüfungen { get; set; }
        [DataMember]
        public IEnumerable<PrüfungInfo> ProcessedPrüfungen { get; set; }
        /// <summary>
        /// The flags from here through HasFullAccessToAbteilung are plain stored values; nothing in
        /// this class recomputes them when other properties change.
        /// </summary>
        [DataMember]
        public bool IsAnyPrüfungOfRechnungFalse { get; set; }
        [DataMember]
        public bool CanAudit { get; set; }
        [DataMember]
        public bool CanRestartOrRejectRechnung { get; set; }
        [DataMember]
        public bool HasFullAccessToAbteilung { get; set; }
        [DataMember]
        public ArchiveData ArchiveData { get; set; }
        /// <summary>
        /// Declared as the abstract EskalationDto; the concrete kind is resolved through the
        /// KnownType list on that base.
        /// </summary>
        [DataMember]
        public EskalationDto Eskalation { get; set; }
        [DataMember]
        public DateTime? CreatedAt { get; set; }
        [DataMember]
        public PersonListDto CreatedBy { get; set; }
        [DataMember]
        public DateTime ModifiedAt { get; set; }
        [DataMember]
        public PersonListDto ModifiedBy { get; set; }
        /// <summary>
        /// Computed and not serialized: Name "X" with IdentNr 42 gives "X (42)", and with a null
        /// IdentNr it gives "X ()".
        /// </summary>
        public string NameAndIdentNr => $"{Name} ({IdentNr})";
        public override string ToString() => $"{Name} {Rechnungsnummer}";
    }

    /// <summary>
    /// The invoice as the editor changes it, with its history.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RechnungDto : RechnungPreviewDto
    {
        [DataMember]
        public PaymentMethod Zahlungsart { get; set; }
        [DataMember]
        public string Notiz { get; set; }
        [DataMember]
        public IEnumerable<HistoryItemDto> HistoryItems { get; set; }
    }

    /// <summary>
    /// One split (Aufteilung) of an invoice onto cost objects.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Aufteilung", "Aufteilungen", Gender.Female)]
    public class AufteilungDto : MinimalDto, Business.IHasTags
    {
        [DataMember]
        [Display(Order = 1)]
        public string Buchungstext { get; set; }
        [DataMember]
        [Display(Order = 2)]
        [DataType(DataType.Currency)]
        public decimal Betrag { get; set; }
        [DataMember]
        [Display(Order = 3)]
        public string Notiz { get; set; }
        [DataMember]
        [Display(Order = 4)]
        public KostenartListDto Kostenart { get; set; }
        [DataMember]
        [Display(Order = 5)]
        public KostenstelleListDto Kostenstelle { get; set; }
        [DataMember]
        [Display(Order = 6)]
        public KostenträgerListDto Kostenträger { get; set; }
        [DataMember]
        [Display(Order = 7)]
        public ProjektListDto Projekt { get; set; }
        [DataMember]
        [Display(Order = 8)]
        public SteuerschlüsselDto Steuerschlüssel { get; set; }
        [DataMember]
        [Display(Order = 9)]
        public PersonListDto Verantwortlicher { get; set; }
        [DataMember]
        public IEnumerable<string> Tags { get; set; }
        [DataMember]
        public bool IsDeleted { get; set; }
        [DataMember]
        public int? IstbuchungId { get; set; }
        [DataMember]
        public DateTime? WeitergabeDatum { get; set; }
        [DataMember]
        public string WeitergabeKommentar { get; set; }
        [DataMember]
        public IEnumerable<PrüfungsergebnisDto> Prüfungsergebnisse { get; set; }
        [DataMember]
        public bool CanAudit { get; set; }
        [DataMember]
        public bool IsReadOnly { get; set; }
        [DataMember]
        public IEnumerable<HistoryItemDto> HistoryItems { get; set; }
    }

    /// <summary>
    /// A step of the audit workflow as the invoice shows it.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(RestartPrüfungInfo))]
    public class PrüfungInfo : MinimalDto
    {
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Type defaults to Rechnung, the member with value 0.
        /// </summary>
        [DataMember]
        public PrüfungType Type { get; set; }
        /// <summary>
        /// Same ARGB storage as EskalationDto: only ColorValue is serialized, and Color is derived
        /// on each access.
        /// </summary>
        [DataMember]
        public int ColorValue { get; set; }
        [IgnoreDataMember]
        public System.Drawing.Color Color { get => System.Drawing.Color.FromArgb(ColorValue); set => ColorValue = value.ToArgb(); }
        public override string ToString() => Name;

        /// <summary>The step shown for a restarted invoice that has not entered the workflow again.</summary>
        public static PrüfungInfo Restart => new RestartPrüfungInfo { Name = "Neustart" };
    }

    /// <summary>
    /// PrüfungInfo.Restart builds a new instance of this type on every read, so two results are
    /// never the same reference; detect the restart step with "is RestartPrüfungInfo" rather than
    /// by reference.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RestartPrüfungInfo : PrüfungInfo
    {
    }

    [DataContract]
    public enum PrüfungType
    {
        [EnumMember]
        Rechnung,
        [EnumMember]
        Aufteilung,
        [EnumMember]
        Unknown,
    }

    /// <summary>
    /// The result of one audit step.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PrüfungsergebnisDto : MinimalDto
    {
        [DataMember]
        public PrüfungsergebnisResult Result { get; set; }
        [DataMember]
        public string Comment { get; set; }
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public PersonListDto Person { get; set; }
        [DataMember]
        public PrüfungInfo Prüfung { get; set; }
        [DataMember]
        public bool CanRevert { get; set; }
    }

    [DataContract]
    [Flags]
    public enum PrüfungsergebnisResult : byte
    {
        [EnumMember]
        Falsch = 0x01,
        [EnumMember]
        Richtig = 0x02,
        [EnumMember]
        Aufhebung = 0x04,
        /// <summary>
        /// One byte of flags: Falsch 1, Richtig 2, Aufhebung 4, and Neustart 0x08 | 0x04 = 12.
        /// Neustart therefore always contains the Aufhebung bit, so (Neustart &amp; Aufhebung) ==
        /// Aufhebung and HasFlag(Aufhebung) is true for a Neustart result. Zero has no named
        /// member.
        /// </summary>
        [EnumMember]
        Neustart = 0x08 | 0x04,
    }

    /// <summary>
    /// The invoice has been put back (Rückstellung) until Frist.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RückstellungInfo
    {
        [DataMember]
        public string Kommentar { get; set; }
        [DataMember]
        public DateTime Datum { get; set; }
        /// <summary>
        /// Frist is nullable, so a Rückstellung can carry no deadline; Datum cannot be null.
        /// </summary>
        [DataMember]
        public DateTime? Frist { get; set; }
        [DataMember]
        public PersonListDto Person { get; set; }
    }

    [Serializable]
    [DataContract]
    public class RejectedInfo
    {
        [DataMember]
        public DateTime Datum { get; set; }
        [DataMember]
        public PersonListDto Person { get; set; }
        [DataMember]
        public string Kommentar { get; set; }
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Skontogrenze", "Skontogrenzen", Gender.Female)]
    public class SkontogrenzeDto : MinimalDto
    {
        /// <summary>
        /// Tage is a nullable byte, so it holds 0 to 255 or null.
        /// </summary>
        [DataMember]
        [Display(Order = 1)]
        public byte? Tage { get; set; }
        /// <summary>
        /// SkontoProzent is kept as a fraction: format P2 multiplies by 100 and shows two decimals,
        /// so 0.03 is displayed as 3.00 %, with the percent sign placed by the current culture.
        /// </summary>
        [DataMember]
        [Display(Order = 2)]
        [DisplayFormat(DataFormatString = "P2")]
        public decimal SkontoProzent { get; set; }
    }

    /// <summary>
    /// How an invoice is paid.
    /// </summary>
    [DataContract]
    public enum PaymentMethod
    {
        /// <summary>
        /// No explicit values: Reimbursement 0, ExternalProvider 1, Unbestimmt 2, so an unset
        /// Zahlungsart reads as Reimbursement.
        /// </summary>
        [EnumMember]
        Reimbursement,
        [EnumMember]
        ExternalProvider,
        [EnumMember]
        Unbestimmt,
    }

    /// <summary>
    /// To how many splits an audit step applies.
    /// </summary>
    [DataContract]
    public enum AufteilungScope : byte
    {
        /// <summary>
        /// Each member carries a Description text; as a byte enum the members are None = 0, Single
        /// = 1 and All = 2.
        /// </summary>
        [EnumMember]
        [Description("für keine")]
        None,
        [EnumMember]
        [Description("für eine")]
        Single,
        [EnumMember]
        [Description("für alle")]
        All,
    }

    [DataContract]
    [Flags]
    public enum NotificationEvents : byte
    {
        /// <summary>
        /// One bit per event from 0x01 to 0x40, so any set of events fits in the byte; for example
        /// Defer | Restart = 0x22 = 34. 0x80 has no member, and 0 means no events.
        /// </summary>
        [EnumMember]
        Responsibility = 0x01,
        [EnumMember]
        Defer = 0x02,
        [EnumMember]
        RevertDefer = 0x04,
        [EnumMember]
        RevertPrüfungsergebnis = 0x08,
        [EnumMember]
        Falsch = 0x10,
        [EnumMember]
        Restart = 0x20,
        [EnumMember]
        Rejected = 0x40,
    }

    [DataContract]
    public enum Steuertyp
    {
        /// <summary>
        /// Numbering starts at 1, so default(Steuertyp), which is 0, matches no member.
        /// </summary>
        [EnumMember]
        Netto = 1,
        [EnumMember]
        Brutto = 2,
        [EnumMember]
        NettoVSt = 3,
        [EnumMember]
        Nicht_steuerbar = 4,
    }

    /// <summary>
    /// One change in the history of an invoice or split.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(ValueChangedItem))]
    [KnownType(typeof(Weitergabe))]
    public class HistoryItemDto
    {
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public PersonListDto Person { get; set; }
        [DataMember]
        public string PropertyName { get; set; }
        /// <summary>
        /// OldValue is declared object while NewValue is a string; the data contract serializer
        /// writes the runtime type of OldValue and can only read it back when it knows that type,
        /// as it does the primitives.
        /// </summary>
        [DataMember]
        public object OldValue { get; set; }
        [DataMember]
        public string NewValue { get; set; }
    }

    /// <summary>
    /// A changed value of an invoice or split; OldValue is the value before the change.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ValueChangedItem : HistoryItemDto
    {
        /// <summary>
        /// Property is sent beside the inherited PropertyName; both travel.
        /// </summary>
        [DataMember]
        public string Property { get; set; }
    }

    /// <summary>
    /// A split was handed on (Weitergabe) to another person.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Weitergabe : HistoryItemDto
    {
        [DataMember]
        public string Comment { get; set; }
    }
}
