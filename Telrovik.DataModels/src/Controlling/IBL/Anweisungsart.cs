using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Controlling.IBL
{
    /// <summary>
    /// Stellt eine Art der Anweisung dar, wie sie bei IBL-Aufträgen verwendet wird.
    /// </summary>
    public class Anweisungsart : Minimal
    {
        /// <summary>
        /// Die Reihenfolge, in der die Anweisungsarten angezeigt werden.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Die Bezeichnung der Art.
        /// </summary>
        [Required]
        public string Name { get; set; }
    }
}
