/*
 * Identifies a set of controlling figures by kind and year, with a subclass that adds a quarter.
 * Both override Equals and GetHashCode together, so they compare by value and can serve as
 * dictionary keys.
 */
using System;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling
{
    /// <summary>
    /// The basis of controlling values: the kind of figures (Ist, Plan, Forecast, ...) and the year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BasisDto
    {
        public BasisDto() { }
        public BasisDto(BasisType type, int year) { Type = type; Year = year; }
        [DataMember]
        public BasisType Type { get; set; }
        [DataMember]
        public int Year { get; set; }
        /// <summary>
        /// Requires the exact same runtime type, so a BasisDto and a QuartalBasisDto with equal
        /// Type and Year are never equal.
        /// </summary>
        public override bool Equals(object obj) => obj is BasisDto basis && basis.GetType() == GetType() && basis.Type == Type && basis.Year == Year;
        /// <summary>
        /// Example: Plan (1) and year 3 give (1 * 397) ^ 3 = 397 ^ 3 = 398.
        /// </summary>
        public override int GetHashCode() => ((int)Type * 397) ^ Year;
        public override string ToString() => $"{Type} {Year}";
        [DataContract]
        public enum BasisType
        {
            /// <summary>
            /// The values are explicit, and GetHashCode uses (int)Type, so these numbers determine
            /// the hashes.
            /// </summary>
            [EnumMember] Ist = 0,
            [EnumMember] Plan = 1,
            [EnumMember] Forecast = 2,
            [EnumMember] Personal = 3,
            [EnumMember] Quartal = 4,
            [EnumMember] BudgetPhase = 5,
            [EnumMember] PeriodenwertJ = 6
        }
    }

    /// <summary>
    /// A basis that stands for one quarter of its year.
    /// </summary>
    [Serializable]
    [DataContract]
    public class QuartalBasisDto : BasisDto
    {
        public QuartalBasisDto() { }
        public QuartalBasisDto(BasisType type, int year, int quartal) : base(type, year) { Quartal = quartal; }
        [DataMember]
        public int Quartal { get; set; }
        /// <summary>
        /// base.Equals has already checked that obj has this exact runtime type, so the cast cannot
        /// fail. The quarter must then match as well.
        /// </summary>
        public override bool Equals(object obj) => base.Equals(obj) && ((QuartalBasisDto)obj).Quartal == Quartal;
        /// <summary>
        /// Example: Plan, year 3 and quarter 2 give 398 ^ 2 = 396.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode() ^ Quartal;
        /// <summary>
        /// Example: Plan, year 3 and quarter 2 give "Plan Q2 3".
        /// </summary>
        public override string ToString() => $"{Type} Q{Quartal} {Year}";
    }
}
