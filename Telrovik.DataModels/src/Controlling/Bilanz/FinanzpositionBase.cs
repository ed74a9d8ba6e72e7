using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;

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
    public abstract class FinanzpositionBase : BusinessBaseObject<FinanzpositionBase, Finanzpositionsebene>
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

        public string Präfix { get; set; }

        public bool AnzeigenFinanzrechnung { get; set; }

        public Vorzeichen Vorzeichen { get; set; }

        public bool HasFooterSum { get; set; }

        public Type SystemType { get; set; }
    }

    public class Finanzposition : FinanzpositionBase, IBusinessBaseBebuchbar
    {
        public virtual ICollection<Finanzpositionszuordnung> Kostenartzuordnungen { get; set; }
    }

    public class Finanzpositionsebene : FinanzpositionBase, IBusinessBaseSumme
    {
        public virtual ICollection<FinanzpositionBase> Children { get; set; }

        IEnumerable<BusinessBaseObject> IBusinessBaseSumme.Children => Children ?? Enumerable.Empty<FinanzpositionBase>();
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
            Haben,
            Beides
        }

        [Index("FPosZ_Finanzposition_KArt", 1, IsUnique = true)]
        public int FinanzpositionId { get; set; }

        public virtual Finanzposition Finanzposition { get; set; }

        [Index("FPosZ_Finanzposition_KArt", 2, IsUnique = true)]
        public int KostenartId { get; set; }

        public virtual Kostenart Kostenart { get; set; }

        public ZuordnungInhalt Inhalt { get; set; }

        /// <summary>The amounts count with the opposite sign on the position.</summary>
        public bool Vorzeichenumkehr { get; set; }
    }
}
