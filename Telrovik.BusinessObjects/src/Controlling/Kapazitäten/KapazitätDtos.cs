using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Shared;

namespace Telrovik.BusinessObjects.Controlling.Kapazitäten
{
    /// <summary>
    /// The share of a part-time block that goes to one cost centre in a year or quarter.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Kostenstellenkapazität", "Kostenstellenkapazitäten", Gender.Female)]
    public class KostenstellenkapazitätDto : Dto
    {
        [DataMember]
        public KostenstelleListDto Kostenstelle { get; set; }
        [DataMember]
        public Fraction Anteil { get; set; }
        [DataMember]
        public int Year { get; set; }
        [DataMember]
        public byte? Quartal { get; set; }
        [DataMember]
        public IEnumerable<KapazitätsverteilungDto> Verteilungen { get; set; }
    }

    /// <summary>
    /// The part of a cost centre capacity that goes to a Kostenträger or project.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KapazitätsverteilungDto : Dto
    {
        [DataMember]
        public KostenträgerListDto Kostenträger { get; set; }
        [DataMember]
        public ProjektListDto Projekt { get; set; }
        [DataMember]
        public Fraction Anteil { get; set; }
        [DataMember]
        public string Kommentar { get; set; }
    }

    /// <summary>
    /// The capacities of a part-time block for one year or quarter, as the editor shows them.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KapazitätsverteilungenEditorDto
    {
        [DataMember]
        public IEnumerable<KostenstellenkapazitätDto> Kapazitäten { get; set; }
        [DataMember]
        public bool CanCreate { get; set; }
    }

    /// <summary>
    /// A capacity of a person on a cost object over a period, in shares and hours.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KapazitätDto : MinimalDto
    {
        [DataMember]
        public PersonListDto Person { get; set; }
        [DataMember]
        public KostenstelleListDto Kostenstelle { get; set; }
        [DataMember]
        public KostenträgerWithAbteilungListDto Kostenträger { get; set; }
        [DataMember]
        public ProjektWithAbteilungListDto Projekt { get; set; }
        [DataMember]
        public byte? Quartal { get; set; }
        [DataMember]
        public bool IsOwnAbteilung { get; set; }
        [DataMember]
        public string Kommentar { get; set; }
        [DataMember]
        public decimal Value { get; set; }
        [DataMember]
        public decimal HoursPerWeek { get; set; }
        [DataMember]
        public DateTime Beginn { get; set; }
        [DataMember]
        public DateTime? Ende { get; set; }
    }

    /// <summary>
    /// A period of a person with the same working time, with the capacity planned in it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ZeitraumDto : MinimalDto
    {
        [DataMember]
        public DateTime Beginn { get; set; }
        [DataMember]
        public DateTime? Ende { get; set; }
        [DataMember]
        public decimal HoursPerWeek { get; set; }
        [DataMember]
        public decimal Value { get; set; }
        [DataMember]
        public decimal ForeignValue { get; set; }
        [DataMember]
        public decimal ForeignHoursPerWeek { get; set; }
        [DataMember]
        public decimal ForeignValueInScope { get; set; }
        [DataMember]
        public decimal ForeignHoursPerWeekInScope { get; set; }
        [DataMember]
        public IEnumerable<byte> ErfassteQuartale { get; set; }
    }

    [Serializable]
    [DataContract]
    public class PersonWithZeiträumeListDto : PersonListDto
    {
        [DataMember]
        public IEnumerable<ZeitraumDto> Zeiträume { get; set; }
    }

    /// <summary>
    /// The planning state of a person's capacities.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KapazitätPersonInfo
    {
        [DataMember]
        public PersonListDto Person { get; set; }
        [DataMember]
        public IEnumerable<TeilzeitblockWithKategorieDto> Teilzeitblöcke { get; set; }
        [DataMember]
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// A capacity split that does not add up.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KapazitätsverteilungError
    {
        [DataMember]
        public PersonListDto Person { get; set; }
        [DataMember]
        public KostenstelleListDto Kostenstelle { get; set; }
        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// A period of a person's working time for the capacity planning.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KapazitätZeitraum
    {
        [DataMember]
        public DateTime Beginn { get; set; }
        [DataMember]
        public DateTime? Ende { get; set; }
        [DataMember]
        public decimal HoursPerWeek { get; set; }
    }
}
