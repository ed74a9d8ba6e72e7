/*
 * Data contracts around the invoice list and notifications. RechnungListDto wraps the listed
 * previews with the audit steps and an import error, and RechnungListQuery carries the filter.
 * KreditorDto and KontoDto describe creditors and their accounts, which can be searched by the
 * KreditorDtoSearchField bit mask. RechnungEvent and its subclasses describe one
 * NotificationEvents occurrence with its receivers, RechnungEvents groups them per invoice, and
 * NotificationConfiguration splits event masks between immediate and daily mails.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Rechnung
{
    /// <summary>
    /// The invoices a list shows, with the audit steps of the current workflow.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RechnungListDto : ListDto<RechnungPreviewDto>
    {
        [DataMember]
        public IEnumerable<PrüfungInfo> Prüfungen { get; set; }
        [DataMember]
        public ErrorInfo ImportError { get; set; }
    }

    /// <summary>
    /// The filter of the invoice list.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RechnungListQuery
    {
        [DataMember]
        public int? AuditorId { get; set; }
        [DataMember]
        public int? KreditorNumber { get; set; }
        [DataMember]
        public bool CanAudit { get; set; }
        /// <summary>
        /// This is a nullable PrüfungsergebnisResult mask, so a Neustart value also has the
        /// Aufhebung bit set.
        /// </summary>
        [DataMember]
        public PrüfungsergebnisResult? Prüfungsergebnis { get; set; }
        [DataMember]
        public IEnumerable<int> PrüfungenIds { get; set; }
        [DataMember]
        public IEnumerable<int> PassedPrüfungenIds { get; set; }
        [DataMember]
        public bool WithEskalationOnly { get; set; }
        [DataMember]
        public bool ResponsibleOnly { get; set; }
        [DataMember]
        public bool DeferredOnly { get; set; }
    }

    /// <summary>
    /// A creditor of the finance system.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KreditorDto
    {
        [DataMember]
        public int IdentNr { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Straße { get; set; }
        [DataMember]
        public string PLZ { get; set; }
        [DataMember]
        public string Ort { get; set; }
        [DataMember]
        public string Land { get; set; }
        [DataMember]
        public IEnumerable<KontoDto> Konten { get; set; }
        /// <summary>
        /// Here IdentNr is a plain int, so the text always shows a number, such as "X (42)";
        /// ToString returns the same text.
        /// </summary>
        public string NameAndIdentNr => $"{Name} ({IdentNr})";
        public override string ToString() => NameAndIdentNr;
    }

    [DataContract]
    [Flags]
    public enum KreditorDtoSearchField
    {
        /// <summary>
        /// Powers of two, so fields combine: Name | Ort = 2 | 16 = 18 selects both, and None (0)
        /// selects none.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        IdentNr = 1,
        [EnumMember]
        Name = 2,
        [EnumMember]
        Straße = 4,
        [EnumMember]
        PLZ = 8,
        [EnumMember]
        Ort = 16,
        [EnumMember]
        Land = 32,
    }

    /// <summary>
    /// A bank account of a creditor.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KontoDto
    {
        [DataMember]
        public string IBAN { get; set; }
        [DataMember]
        public string BIC { get; set; }
        [DataMember]
        public bool IsPreferred { get; set; }
        [DataMember]
        public bool IsFromTelrovik { get; set; }
        /// <summary>
        /// ToString returns the stored IBAN, which is null when no IBAN was set.
        /// </summary>
        public override string ToString() => IBAN;
    }

    /// <summary>
    /// What happened to an invoice, for the notification mails.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(RechnungEventWithComment))]
    [KnownType(typeof(RechnungEventWithPrüfungsergebnis))]
    [KnownType(typeof(RechnungEventWithRückstellungInfo))]
    public class RechnungEvent
    {
        /// <summary>
        /// The KnownType entries on the class let a list of RechnungEvent carry the comment, result
        /// and deferral subclasses. Event is typed as the flags enum, so nothing here limits it to
        /// a single bit.
        /// </summary>
        [DataMember]
        public NotificationEvents Event { get; set; }
        [DataMember]
        public int AufteilungId { get; set; }
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public PersonListDto TriggeredBy { get; set; }
        /// <summary>
        /// Receivers use PersonWithEMailListDto, whereas TriggeredBy is a PersonListDto.
        /// </summary>
        [DataMember]
        public IEnumerable<PersonWithEMailListDto> Receivers { get; set; }
    }

    [Serializable]
    [DataContract]
    public class RechnungEventWithComment : RechnungEvent
    {
        [DataMember]
        public string Comment { get; set; }
    }

    [Serializable]
    [DataContract]
    public class RechnungEventWithPrüfungsergebnis : RechnungEvent
    {
        [DataMember]
        public PrüfungsergebnisDto Prüfungsergebnis { get; set; }
    }

    [Serializable]
    [DataContract]
    public class RechnungEventWithRückstellungInfo : RechnungEvent
    {
        [DataMember]
        public RückstellungInfo RückstellungInfo { get; set; }
    }

    [Serializable]
    [DataContract]
    public class RechnungEvents
    {
        [DataMember]
        public RechnungPreviewDto Rechnung { get; set; }
        [DataMember]
        public IEnumerable<RechnungEvent> Events { get; set; }
    }

    [Serializable]
    [DataContract]
    public class RechnungWithNotificationReceivers
    {
        [DataMember]
        public RechnungPreviewDto Rechnung { get; set; }
        [DataMember]
        public IEnumerable<PersonWithEMailListDto> NotificationReceivers { get; set; }
    }

    /// <summary>
    /// Which events a person is told of at once and which in the daily summary.
    /// </summary>
    [Serializable]
    [DataContract]
    public class NotificationConfiguration
    {
        /// <summary>
        /// Both are NotificationEvents masks and are set independently: for example
        /// ImmediateNotifications = Falsch | Rejected = 0x50 and DailyNotifications = Defer = 0x02.
        /// An event may be in both masks, one of them or neither.
        /// </summary>
        [DataMember]
        public NotificationEvents ImmediateNotifications { get; set; }
        [DataMember]
        public NotificationEvents DailyNotifications { get; set; }
    }
}
