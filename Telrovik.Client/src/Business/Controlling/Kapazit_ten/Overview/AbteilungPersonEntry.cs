/*
 * Holds one person's capacity figures for the department overview, adding the gross total, the
 * in-scope foreign share and a readable recording status to the base entry.
 */
using System.Collections.Generic;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;

namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    internal class AbteilungPersonEntry : PersonEntry
    {
        public IEnumerable<ZeitraumDto> LineGraphZeiträume { get; set; }
        public decimal Total { get; set; }
        /// <summary>
        /// Own share is what remains after both foreign parts; for example Total 40, ForeignSum 5
        /// and ForeignValueInScope 3 give 32.
        /// </summary>
        public override decimal Sum => Total - ForeignSum - ForeignValueInScope;
        public decimal ForeignValueInScope { get; set; }
        public byte? ErfassungBis { get; set; }
        /// <summary>
        /// Only 1, 2, 3 and 255 have their own text; null, 0 and every other value fall to the
        /// incomplete text.
        /// </summary>
        public string ErfassungBisString => ErfassungBis switch
        {
            1 => "1. Quartal erfasst",
            2 => "2. Quartal erfasst",
            3 => "3. Quartal erfasst",
            255 => "vollständig erfasst",
            _ => "unvollständig erfasst",
        };
        public bool IsGesamterZeitraum { get; set; }
    }
}
