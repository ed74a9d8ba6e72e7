/*
 * Data contracts for persons in growing detail: the list entry with a composed display name,
 * variants that add an e-mail address or a department, the preview with employment and
 * notification data, and the full person with groups, functions, picture, part-time blocks and
 * logins. Further types describe the logged-in person, a single login, personnel categories and
 * the editor payload that supplies the choice lists. Each derived contract only adds DataMember
 * properties to its base, so code that expects the slimmer type can still handle the richer one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Rechnung;

namespace Telrovik.BusinessObjects.Staff
{
    /// <summary>
    /// A person as lists and references show it: "Titel Vorname Nachname".
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Person", "Personen", Gender.Female)]
    public class PersonListDto : Dto
    {
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 1)]
        public string Titel { get; set; }
        [DataMember]
        [Required]
        [Display(GroupName = "Stammdaten", Order = 2)]
        public string Vorname { get; set; }
        [DataMember]
        [Required]
        [Display(GroupName = "Stammdaten", Order = 3)]
        public string Nachname { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 4, Name = "Personalnummer")]
        public string PN { get; set; }
        [DataMember]
        public Sex Geschlecht { get; set; }
        [DataMember]
        public bool Anonymised { get; set; }
        /// <summary>
        /// Name is not a DataMember, so it is rebuilt from its parts on each side rather than sent.
        /// The title and its trailing space appear only when Titel is non-empty: Titel T, Vorname V
        /// and Nachname N give "T V N", and an empty Titel gives "V N". A null Vorname or Nachname
        /// concatenates as empty text.
        /// </summary>
        public string Name => (!string.IsNullOrEmpty(Titel) ? Titel + " " : "") + Vorname + " " + Nachname;
        public override string ToString() => Name;
    }

    [Serializable]
    [DataContract]
    public class PersonWithEMailListDto : PersonListDto
    {
        [DataMember]
        public string EMail { get; set; }
    }

    [Serializable]
    [DataContract]
    public class PersonWithAbteilungIdListDto : PersonListDto
    {
        /// <summary>
        /// Carries only the department id; PersonWithAbteilungListDto adds the full department
        /// entry beside it.
        /// </summary>
        [DataMember]
        public int? AbteilungId { get; set; }
    }

    [Serializable]
    [DataContract]
    public class PersonWithAbteilungListDto : PersonWithAbteilungIdListDto
    {
        [DataMember]
        public KostenstelleListDto Abteilung { get; set; }
    }

    /// <summary>
    /// Preview of a person with the data of the current part-time block.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PersonPreviewDto : PersonListDto, INotDeletable, IPreviewDto
    {
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 5, Name = "Geschlecht")]
        public Sex Geschlecht { get; set; }
        [DataMember]
        [Display(GroupName = "Kontakt", Order = 1, Name = "E-Mail")]
        public string EMail { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 6)]
        public string Position { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 7)]
        public string Arbeitgeber { get; set; }
        [DataMember]
        [Display(GroupName = "Beschäftigung", Order = 1)]
        public KostenstelleListDto Abteilung { get; set; }
        [DataMember]
        [Display(GroupName = "Beschäftigung", Order = 2)]
        public PersonalkategorieDto Kategorie { get; set; }
        /// <summary>
        /// A decimal, like TeilzeitblockDto.HoursPerWeek, so fractional hours are kept.
        /// </summary>
        [DataMember]
        [Display(GroupName = "Beschäftigung", Order = 3, Name = "Stunden pro Woche")]
        public decimal HoursPerWeek { get; set; }
        [DataMember]
        [Display(GroupName = "Beschäftigung", Order = 4, Name = "Kommentar")]
        public string ArbeitszeitKommentar { get; set; }
        [DataMember]
        [Display(GroupName = "Beschäftigung", Order = 5)]
        [DataType(DataType.Date)]
        public DateTime? Eintrittsdatum { get; set; }
        [DataMember]
        [Display(GroupName = "Beschäftigung", Order = 6)]
        [DataType(DataType.Date)]
        public DateTime? Austrittsdatum { get; set; }
        /// <summary>
        /// Lets the preview show whether logins exist without carrying the LoginInformations list,
        /// which only PersonDto has.
        /// </summary>
        [DataMember]
        public bool HasLoginInformation { get; set; }
        [DataMember]
        public NotificationEvents NotificationImmediateExcluded { get; set; }
        [DataMember]
        public NotificationEvents NotificationDailySummary { get; set; }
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

    /// <summary>
    /// The full person with groups (with their parent groups), functions, picture and logins.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PersonDto : PersonPreviewDto
    {
        /// <summary>
        /// Uses the same GroupPermissionListDto type that PersonEditorDto.Groups offers as choices.
        /// </summary>
        [DataMember]
        public IEnumerable<GroupPermissionListDto> Groups { get; set; }
        [DataMember]
        public IEnumerable<FunctionAllocationDto> FunctionAllocations { get; set; }
        [DataMember]
        public IEnumerable<FunctionAllocationDto> ImplicitAllowedFunctions { get; set; }
        /// <summary>
        /// The picture as raw bytes; only the full person carries it, not lists or previews.
        /// </summary>
        [DataMember]
        public byte[] Bild { get; set; }
        /// <summary>
        /// One leaving date per BasisType, kept next to the single Austrittsdatum from the preview;
        /// as a dictionary it holds at most one date for each type.
        /// </summary>
        [DataMember]
        public Dictionary<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto.BasisType, DateTime> Austritt { get; set; }
        /// <summary>
        /// Display files the blocks under the Arbeitszeit group with the label Zeitabschnitte.
        /// </summary>
        [DataMember]
        [Display(Name = "Zeitabschnitte", GroupName = "Arbeitszeit")]
        public IEnumerable<TeilzeitblockWithKategorieDto> Teilzeitblöcke { get; set; }
        /// <summary>
        /// The user names the person logs in with; a password sent along is stored as its hash.
        /// </summary>
        [DataMember]
        public IEnumerable<LoginInformationDto> LoginInformations { get; set; }
    }

    [DataContract]
    public enum Sex
    {
        /// <summary>
        /// Male has the value 0 and is therefore the default of a Sex field that was never set.
        /// </summary>
        [EnumMember]
        Male,
        [EnumMember]
        Female,
    }

    /// <summary>
    /// The logged-in person with the numbers of the functions it may use.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LoginPersonDto : PersonListDto
    {
        [DataMember]
        public string EMail { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public bool IsWindowsUser { get; set; }
        [DataMember]
        public KostenstelleListDto Abteilung { get; set; }
        /// <summary>
        /// Only numbers, of the same uint type as FunctionAllocationDto.Number; no Permission is
        /// carried with them.
        /// </summary>
        [DataMember]
        public IEnumerable<uint> Functions { get; set; }
        [DataMember]
        public PersonListDto BasePerson { get; set; }
    }

    [Serializable]
    [DataContract]
    public class LoginInformationDto : MinimalDto
    {
        /// <summary>
        /// Username is Required for validation, while Password has no such mark and may be null.
        /// </summary>
        [DataMember]
        [Required]
        public string Username { get; set; }
        [DataMember]
        public bool IsDomainUser { get; set; }
        [DataMember]
        public string Password { get; set; }
        /// <summary>
        /// IgnoreDataMember keeps SecurePassword out of the data contract, so only the Password
        /// string is sent, and SecurePassword is only ever filled on the local side.
        /// </summary>
        [IgnoreDataMember]
        public System.Security.SecureString SecurePassword { get; set; }
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Personalkategorie", "Personalkategorien", Gender.Female)]
    public class PersonalkategorieDto : MinimalDto
    {
        [DataMember]
        [Required]
        [Display(Order = 1)]
        public string Name { get; set; }
        /// <summary>
        /// Sortierung is an int order for categories, independent of the Name that ToString
        /// returns.
        /// </summary>
        [DataMember]
        [Display(Order = 2)]
        public int Sortierung { get; set; }
        [DataMember]
        [Display(Order = 3)]
        public decimal Verteilung { get; set; }
        public override string ToString() => Name;
    }

    /// <summary>
    /// Editor payload: the person through EditorDto&lt;PersonDto&gt;, plus the groups, personnel
    /// categories and cost centres that can be picked for it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PersonEditorDto : EditorDto<PersonDto>
    {
        [DataMember]
        public IEnumerable<GroupPermissionListDto> Groups { get; set; }
        [DataMember]
        public IEnumerable<PersonalkategorieDto> Personalkategorien { get; set; }
        [DataMember]
        public IEnumerable<KostenstelleListDto> Kostenstellen { get; set; }
    }
}
