using System;
using System.ComponentModel.Composition;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>
    /// Records from Date on that a person may (or, with IsRemoved, no longer may) check a Prüfung.
    /// </summary>
    [Export(typeof(Minimal))]
    public class PrüfungPersonHistoryItem : Minimal
    {
        public int PrüfungId { get; set; }

        public virtual Prüfung Prüfung { get; set; }

        public int PersonId { get; set; }

        public virtual Person Person { get; set; }

        public DateTime Date { get; set; }

        public bool IsRemoved { get; set; }
    }
}
