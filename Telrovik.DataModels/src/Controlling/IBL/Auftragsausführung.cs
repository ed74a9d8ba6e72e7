using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Controlling.IBL
{
    /// <summary>
    /// Stellt eine mit einem Auftrag verknüpfte Ausführung dar.
    /// </summary>
    public class Auftragsausführung : Minimal
    {
        /// <summary>
        /// Die Id der Ausführungsart.
        /// </summary>
        public int AusführungsartId { get; set; }

        /// <summary>
        /// Die Ausführungsart.
        /// </summary>
        public virtual Anweisungsart Ausführungsart { get; set; }

        /// <summary>
        /// Die Erläuterung zur Ausführung.
        /// </summary>
        public string Erläuterung { get; set; }


        /// <summary>
        /// Die Id des Auftrags.
        /// </summary>
        [Key, ForeignKey(nameof(Auftrag)), Column(Order = 2)]
        public int AuftragId { get; set; }

        /// <summary>
        /// Der Auftrag.
        /// </summary>
        public virtual Auftrag Auftrag { get; set; }
    }
}
