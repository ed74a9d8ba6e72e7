using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Controlling.IBL
{
    /// <summary>
    /// Stellt eine erbrachte Leistung dar, wie sie für IBL-Aufträge verwendet wird.
    /// </summary>
    public class Leistungsart : Minimal
    {
        /// <summary>
        /// Die Reihenfolge, in der die Leistungsarten angezeigt werden.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Die Bezeichnung der Leistungsart.
        /// </summary>
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// Der Preis in Cent pro fachkostenstellenminute.
        /// </summary>
        public decimal Preis { get; set; }
    }
}
