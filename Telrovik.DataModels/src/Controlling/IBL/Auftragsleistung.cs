using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Controlling.IBL
{
    /// <summary>
    /// Stellt eine abgerechnete Leistung dar.
    /// </summary>
    public class Auftragsleistung : Minimal
    {
        /// <summary>
        /// Die Id der Leistungsart.
        /// </summary>
        public int LeistungsartId { get; set; }

        /// <summary>
        /// Die Leistungsart der Leistung.
        /// </summary>
        public virtual Leistungsart Leistungsart { get; set; }

        /// <summary>
        /// Die Id des Auftrags.
        /// </summary>
        [Key, ForeignKey(nameof(Auftrag)), Column(Order = 2)]
        public int AuftragId { get; set; }

        /// <summary>
        /// Der Auftrag.
        /// </summary>
        public virtual Auftrag Auftrag { get; set; }

        /// <summary>
        /// Die Nummer des Loses, dem die Leistung zugeordnet ist.
        /// </summary>
        public int Los { get; set; }

        /// <summary>
        /// Die Menge der geleisteten Fachkostenstellenminuten.
        /// </summary>
        public int Menge { get; set; }

        /// <summary>
        /// Der Einzelpreis für diese Leistung.
        /// </summary>
        public decimal Preis { get; set; }
    }
}
