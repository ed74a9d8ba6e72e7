/*
 * Data contracts for projects at three levels of detail: list entries, previews with description,
 * runtime and change data, and the full DTO used for editing. There is also an editor DTO that
 * bundles the choices a project form needs. ProjektListDto adds a closed flag to the shared list
 * base, and each of its two subclasses adds one field for more specific lists. ProjektPreviewDto
 * and ProjektDto declare the same responsible person, deputy and runtime flags with matching
 * display orders, so both render the same fields. Only ProjektDto requires a Verantwortlicher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Business.Projekt
{
    [Serializable]
    [DataContract]
    public class ProjektListDto : ProjektListBaseDto, IBusinessBaseBebuchbarDto, Permissions.IAccessListControlledDto
    {
        /// <summary>
        /// Carried at list level, so a list of projects can be filtered for closed ones without
        /// loading previews.
        /// </summary>
        [DataMember]
        public bool Abgeschlossen { get; set; }
    }

    /// <summary>
    /// Project for the invoice editor; IsInCurrentPeriod tells whether today lies in its runtime.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProjektWithPeriodListDto : ProjektListDto
    {
        [DataMember]
        public bool IsInCurrentPeriod { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ProjektWithAbteilungListDto : ProjektListDto
    {
        /// <summary>
        /// Nullable, so a list entry may carry no Kostenstelle id at all.
        /// </summary>
        [DataMember]
        public int? KostenstelleId { get; set; }
    }

    /// <summary>
    /// Preview of a project or cluster, with its change data.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class ProjektPreviewBaseDto : ProjektListBaseDto, INotDeletable, IPreviewDto
    {
        /// <summary>
        /// GroupName sorts the fields into the Stammdaten, Beschreibung and Laufzeit sections, and
        /// Order ranks them within each section.
        /// </summary>
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 2)]
        public string Kurzbezeichnung { get; set; }
        [DataMember]
        [DataType(DataType.MultilineText)]
        [Display(GroupName = "Beschreibung", Order = 1)]
        public string Beschreibung { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 4)]
        public KostenstelleListBaseDto Kostenstelle { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 5)]
        public GeschäftsfeldListDto Geschäftsfeld { get; set; }
        /// <summary>
        /// Both runtime bounds are nullable, so a project may have an open start, an open end, or
        /// both.
        /// </summary>
        [DataMember]
        [Display(GroupName = "Laufzeit", Order = 1)]
        [DataType(DataType.Date)]
        public DateTime? Projektbeginn { get; set; }
        [DataMember]
        [Display(GroupName = "Laufzeit", Order = 2)]
        [DataType(DataType.Date)]
        public DateTime? Projektende { get; set; }
        [DataMember]
        public DateTime? CreatedAt { get; set; }
        [DataMember]
        public PersonListDto CreatedBy { get; set; }
        /// <summary>
        /// Unlike CreatedAt and DeletedAt, ModifiedAt is not nullable. If it is never assigned, it
        /// stays DateTime.MinValue.
        /// </summary>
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
    public class ProjektPreviewDto : ProjektPreviewBaseDto, IBusinessBaseBebuchbarDto
    {
        /// <summary>
        /// Orders 6 and 7 continue the Stammdaten section after Kostenstelle (4) and Geschäftsfeld
        /// (5) from the base class.
        /// </summary>
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 6)]
        public PersonListDto Verantwortlicher { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 7)]
        public PersonListDto Stellvertreter { get; set; }
        /// <summary>
        /// Orders 3 and 4 follow Projektbeginn (1) and Projektende (2) in the Laufzeit section.
        /// </summary>
        [DataMember]
        [Display(GroupName = "Laufzeit", Order = 3)]
        public bool Langzeitprojekt { get; set; }
        [DataMember]
        [Display(GroupName = "Laufzeit", Order = 4)]
        public bool Abgeschlossen { get; set; }
    }

    [Serializable]
    [DataContract]
    [EntityDisplay("Projekt", "Projekte", Gender.Neuter, IconColorHex = "#042c77")]
    public class ProjektDto : ProjektBaseDto, IBusinessBaseBebuchbarDto, IResponsible
    {
        /// <summary>
        /// Required here but not on ProjektPreviewDto, so validation of the full project fails when
        /// no responsible person is set.
        /// </summary>
        [DataMember]
        [Required]
        [Display(GroupName = "Stammdaten", Order = 6)]
        public PersonListDto Verantwortlicher { get; set; }
        [DataMember]
        [Display(GroupName = "Stammdaten", Order = 7)]
        public PersonListDto Stellvertreter { get; set; }
        [DataMember]
        [Display(GroupName = "Laufzeit", Order = 3)]
        public bool Langzeitprojekt { get; set; }
        [DataMember]
        [Display(GroupName = "Laufzeit", Order = 4)]
        public bool Abgeschlossen { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ProjektEditorDto : BusinessBaseObjectEditorDto<ProjektBaseDto, ClusterListDto>
    {
        /// <summary>
        /// The element types of these three lists match the Kostenstelle, Geschäftsfeld and person
        /// properties of the project DTOs, so the form can offer their entries as choices.
        /// </summary>
        [DataMember]
        public IEnumerable<KostenstelleListBaseDto> Kostenstellen { get; set; }
        [DataMember]
        public IEnumerable<GeschäftsfeldListDto> Geschäftsfelder { get; set; }
        [DataMember]
        public IEnumerable<PersonListDto> People { get; set; }
    }
}
