/*
 * Defines the DTO family for Kostenstellen and Geschäftsbereiche: list, preview and full forms
 * stacked by inheritance, each adding the fields its level needs. Both entity kinds share the
 * abstract bases, so one list or editor slot can hold either. The KnownType entries let data
 * contract serialization send either list subclass where the base is declared. Concrete
 * Kostenstelle types add responsible persons and booking and planning locks, while
 * Geschäftsbereich types add only their display name and the sum marker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Business.Kostenstelle
{
    [Serializable]
    [DataContract]
    [EntityDisplay("Kostenstelle", "Kostenstellen", Gender.Female)]
    [KnownType(typeof(KostenstelleListDto))]
    [KnownType(typeof(GeschäftsbereichListDto))]
    public abstract class KostenstelleListBaseDto : BusinessBaseObjectListDto
    {
    }

    /// <summary>
    /// Has no EntityDisplay of its own, so it shows the female Kostenstelle text inherited from the
    /// list base.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KostenstelleListDto : KostenstelleListBaseDto, IBusinessBaseBebuchbarDto, Permissions.IAccessListControlledDto
    {
        /// <summary>
        /// The two locks exist only on the concrete Kostenstelle types; the Geschäftsbereich DTOs
        /// share the same bases and carry no locks.
        /// </summary>
        [DataMember]
        public bool Buchungssperre { get; set; }
        [DataMember]
        public bool Planungssperre { get; set; }
        /// <summary>
        /// "Nummer Name", as the part-time block editor lists the Abteilungen.
        /// </summary>
        public string Fullname => ToString();
    }

    /// <summary>
    /// Preview of a cost centre or business unit, with its change data.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class KostenstellePreviewBaseDto : KostenstelleListBaseDto, INotDeletable, IPreviewDto
    {
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 3)]
        public string Kurzbezeichnung { get; set; }
        [DataMember]
        [DataType(DataType.MultilineText)]
        [Display(GroupName = "Beschreibung", Order = 1)]
        public string Beschreibung { get; set; }
        [DataMember]
        [DataType(DataType.MultilineText)]
        [Display(GroupName = "Bemerkung", Order = 1)]
        public string Kommentar { get; set; }
        /// <summary>
        /// CreatedAt and the deletion pair are nullable, but ModifiedAt is not, so an unset
        /// ModifiedAt holds DateTime.MinValue.
        /// </summary>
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

    [Serializable]
    [DataContract]
    public abstract class KostenstelleBaseDto : KostenstellePreviewBaseDto, IBusinessBaseObjectDto
    {
        /// <summary>
        /// ReadOnly marks the project list as shown but not editable in generated editors.
        /// </summary>
        [DataMember]
        [ReadOnly(true)]
        public IEnumerable<Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto> Projekte { get; set; }
    }

    [Serializable]
    [DataContract]
    public class KostenstellePreviewDto : KostenstellePreviewBaseDto, IBusinessBaseBebuchbarDto
    {
        /// <summary>
        /// Unlike KostenstelleDto, the preview does not mark Verantwortlicher as Required and gives
        /// the locks no Display group.
        /// </summary>
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 4)]
        public PersonListDto Verantwortlicher { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 5)]
        public PersonListDto Stellvertreter { get; set; }
        [DataMember]
        public bool Buchungssperre { get; set; }
        [DataMember]
        public bool Planungssperre { get; set; }
    }

    [Serializable]
    [DataContract]
    public class KostenstelleDto : KostenstelleBaseDto, IBusinessBaseBebuchbarDto, IResponsible
    {
        /// <summary>
        /// Required, so a full Kostenstelle fails validation without a responsible person, while
        /// Stellvertreter stays optional.
        /// </summary>
        [DataMember]
        [Required]
        [Display(GroupName = "Stammdaten", Order = 4)]
        public PersonListDto Verantwortlicher { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 5)]
        public PersonListDto Stellvertreter { get; set; }
        /// <summary>
        /// The locks go into the Steuerung group, separate from the Stammdaten fields ordered 3 to
        /// 5.
        /// </summary>
        [DataMember]
        [Display(GroupName = "Steuerung", Order = 1)]
        public bool Buchungssperre { get; set; }
        [DataMember]
        [Display(GroupName = "Steuerung", Order = 2)]
        public bool Planungssperre { get; set; }
        /// <summary>
        /// The persons with a part-time block on the Kostenstelle, each with whether it works there now.
        /// </summary>
        [DataMember]
        [ReadOnly(true)]
        public IEnumerable<(PersonListDto, bool)> Mitarbeiter { get; set; }
        /// <summary>
        /// Read-only, like Projekte and Mitarbeiter.
        /// </summary>
        [DataMember]
        [ReadOnly(true)]
        public IEnumerable<Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListDto> Kostenträger { get; set; }
    }

    /// <summary>
    /// Its own EntityDisplay replaces the inherited Kostenstelle text with the male
    /// Geschäftsbereich, so the articles become der and den.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Geschäftsbereich", "Geschäftsbereiche", Gender.Male)]
    public class GeschäftsbereichListDto : KostenstelleListBaseDto, IBusinessBaseSummeDto
    {
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Geschäftsbereich", "Geschäftsbereiche", Gender.Male)]
    public class GeschäftsbereichPreviewDto : KostenstellePreviewBaseDto, IBusinessBaseSummeDto
    {
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Geschäftsbereich", "Geschäftsbereiche", Gender.Male)]
    public class GeschäftsbereichDto : KostenstelleBaseDto, IBusinessBaseSummeDto
    {
    }

    /// <summary>
    /// The first type argument is the abstract KostenstelleBaseDto, so one editor payload can carry
    /// either a KostenstelleDto or a GeschäftsbereichDto. People adds a list of persons.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KostenstelleEditorDto : BusinessBaseObjectEditorDto<KostenstelleBaseDto, GeschäftsbereichListDto>
    {
        [DataMember]
        public IEnumerable<PersonListDto> People { get; set; }
    }
}
