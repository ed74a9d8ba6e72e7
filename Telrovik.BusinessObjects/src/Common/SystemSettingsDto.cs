/*
 * Holds the installation-wide settings in one serializable object. Working-time figures, import
 * options, and the Jahresergebnis and Anfangsbestand cost type and cost centres are plain
 * properties. So are the bases for Personalkapazitäten and several display names and genders. None
 * of these properties carries validation attributes, so any range checks happen elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// The installation-wide settings that the administration changes.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SystemSettingsDto
    {
        [DataMember]
        public int SystemYear { get; set; }
        /// <summary>
        /// Decimal, so fractional hours such as 7.5 are kept exactly.
        /// </summary>
        [DataMember]
        public decimal WorkHoursPerDay { get; set; }
        [DataMember]
        public int WorkDaysPerYear { get; set; }
        [DataMember]
        public int DefaultBuchungPriorität { get; set; }
        [DataMember]
        public bool AllowImportbuchungFullEdit { get; set; }
        [DataMember]
        public string ImportType { get; set; }
        /// <summary>
        /// ImportTypes is a collection of strings and ImportType is a single string. Nothing in
        /// this class ties the one to the other.
        /// </summary>
        [DataMember]
        public IEnumerable<string> ImportTypes { get; set; }
        [DataMember]
        public KostenartListDto JahresergebnisKostenart { get; set; }
        [DataMember]
        public KostenstelleListDto JahresergebnisKostenstelle { get; set; }
        [DataMember]
        public KostenstelleListDto AnfangsbestandKostenstelle { get; set; }
        /// <summary>
        /// BasisDto compares by type and year, and QuartalBasisDto also by quarter. Entries in this
        /// array can therefore be matched with Equals rather than by reference.
        /// </summary>
        [DataMember]
        public BasisDto[] PersonalkapazitätenBases { get; set; }
        [DataMember]
        public bool PersonalkapazitätenIstQuartal { get; set; }
        [DataMember]
        public bool PersonalkapazitätenKStKTrProj { get; set; }
        [DataMember]
        public string InformationalName { get; set; }
        [DataMember]
        public string Kammername { get; set; }
        [DataMember]
        public string HauptgeschäftsführerName { get; set; }
        /// <summary>
        /// Nullable, so the gender can be left unset. The same holds for PräsidentGeschlecht.
        /// </summary>
        [DataMember]
        public Sex? HauptgeschäftsführerGeschlecht { get; set; }
        [DataMember]
        public string PräsidentName { get; set; }
        [DataMember]
        public Sex? PräsidentGeschlecht { get; set; }
    }
}
