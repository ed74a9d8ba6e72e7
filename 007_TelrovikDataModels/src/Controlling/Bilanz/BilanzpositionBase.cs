using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Controlling.Bilanz
{
    /// <summary>
    /// Line of the balance sheet or income statement; a Bilanzpositionsebene sums its children.
    /// </summary>
    public abstract class BilanzpositionBase : EntityBase, INotDeletable, IKeepsHistory, IParent<Bilanzpositionsebene>
    {
        public enum Bilanzgruppe
        {
            Aktiva,
            Passiva,
            Aufwand,
            Ertrag,
            Neutral
        }

        [Required]
        public string Nummer { get; set; }

        [Required]
        public string Name { get; set; }

        public string Kurzbezeichnung { get; set; }

        public Bilanzgruppe Gruppe { get; set; }

        /// <summary>Amounts on this position are shown on the debit side (negated).</summary>
        public bool Soll { get; set; }

        public bool Deckungsbeitrag { get; set; }

        public bool HasFooterSum { get; set; }

        public int? ParentId { get; set; }

        public virtual Bilanzpositionsebene Parent { get; set; }

        public virtual ICollection<BilanzpositionBase> AllParents { get; set; }

        public virtual ICollection<BilanzpositionBase> AllChildren { get; set; }

        public DateTime? DeletedAt { get; set; }

        public int? DeletedById { get; set; }

        public virtual Person DeletedBy { get; set; }

        public int? EntityHistoryId { get; set; }

        public virtual EntityHistory EntityHistory { get; set; }

        public override string ToString()
        {
            return Nummer + " " + Name;
        }
    }

    public class Bilanzposition : BilanzpositionBase
    {
    }

    public class Bilanzpositionsebene : BilanzpositionBase
    {
        public virtual ICollection<BilanzpositionBase> Children { get; set; }
    }
}
