using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Controlling.Bilanz
{
    /// <summary>
    /// Sign with which the amounts of a position are shown.
    /// </summary>
    public enum Vorzeichen
    {
        Beides,
        Positiv,
        Negativ
    }

    /// <summary>
    /// Line of the cash flow statement (Finanzrechnung); a Finanzpositionsebene sums its children.
    /// </summary>
    public abstract class FinanzpositionBase : EntityBase, INotDeletable, IKeepsHistory, IParent<Finanzpositionsebene>
    {
        /// <summary>
        /// Positions the system computes itself rather than from Kostenart assignments.
        /// </summary>
        public enum Type
        {
            Normal,
            Jahresergebnis,
            Zahlungswirksam,
            Finanzmittelbestandanfangperiode,
            Finanzmittelbestandsendperiode
        }

        [Required]
        public string Nummer { get; set; }

        [Required]
        public string Name { get; set; }

        public string Kurzbezeichnung { get; set; }

        public string Präfix { get; set; }

        public bool AnzeigenFinanzrechnung { get; set; }

        public Vorzeichen Vorzeichen { get; set; }

        public bool HasFooterSum { get; set; }

        public Type SystemType { get; set; }

        public int? ParentId { get; set; }

        public virtual Finanzpositionsebene Parent { get; set; }

        public virtual ICollection<FinanzpositionBase> AllParents { get; set; }

        public virtual ICollection<FinanzpositionBase> AllChildren { get; set; }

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

    public class Finanzposition : FinanzpositionBase
    {
        public virtual ICollection<Finanzpositionszuordnung> Kostenartzuordnungen { get; set; }
    }

    public class Finanzpositionsebene : FinanzpositionBase
    {
        public virtual ICollection<FinanzpositionBase> Children { get; set; }
    }

    /// <summary>
    /// Assigns the debit, credit or balance of a Kostenart to a Finanzposition.
    /// </summary>
    public class Finanzpositionszuordnung : Minimal
    {
        public enum ZuordnungInhalt
        {
            Saldo,
            Soll,
            Haben
        }

        [Index("FPosZ_Finanzposition_KArt", 1, IsUnique = true)]
        public int FinanzpositionId { get; set; }

        public virtual Finanzposition Finanzposition { get; set; }

        [Index("FPosZ_Finanzposition_KArt", 2, IsUnique = true)]
        public int KostenartId { get; set; }

        public virtual Kostenart Kostenart { get; set; }

        public ZuordnungInhalt Inhalt { get; set; }
    }
}
