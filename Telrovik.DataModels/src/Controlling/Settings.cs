using System;
using System.Collections.Generic;
using Telrovik.DataModels.Staff;
using Telrovik.Utils.Settings;

namespace Telrovik.DataModels.Controlling
{
    /// <summary>
    /// System settings of controlling.
    /// </summary>
    [Serializable]
    public class Settings : SettingsProvider<Settings>
    {
        public int SystemYear { get; set; } = DateTime.Today.Year;

        public int WorkDaysPerYear { get; set; } = 220;

        public decimal WorkHoursPerDay { get; set; } = 8m;

        /// <summary>Name of the parser used to import Istbuchungen.</summary>
        public string ImportType { get; set; }

        public bool AllowImportbuchungFullEdit { get; set; }

        public (string Name, Sex? Geschlecht) Hauptgeschäftsführer { get; set; }

        public (string Name, Sex? Geschlecht) Präsident { get; set; }

        public bool PersonalkapazitätenIstQuartal { get; set; }

        public bool PersonalkapazitätenKStKTrProj { get; set; }

        /// <summary>Kostenart and Kostenstelle the annual result is booked on.</summary>
        public (int? KostenartId, int? KostenstelleId) Jahresergebnis { get; set; }

        public int? AnfangsbestandKostenstelleId { get; set; }

        public int DefaultBuchungPriorität { get; set; }

        /// <summary>
        /// Bases (type, year and optionally quarter) open for capacity planning; an entry without
        /// quarter opens the whole year.
        /// </summary>
        public List<(BasisType Basis, int Jahr, byte? Quartal)> PersonalkapazitätenBases { get; set; } = new List<(BasisType Basis, int Jahr, byte? Quartal)>();
    }
}
