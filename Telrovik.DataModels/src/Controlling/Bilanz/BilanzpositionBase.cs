using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Telrovik.DataModels.Business;

namespace Telrovik.DataModels.Controlling.Bilanz
{
    /// <summary>
    /// Line of the balance sheet or income statement; a Bilanzpositionsebene sums its children.
    /// </summary>
    public abstract class BilanzpositionBase : BusinessBaseObject<BilanzpositionBase, Bilanzpositionsebene>
    {
        public enum Bilanzgruppe
        {
            Aktiva,
            Passiva,
            GuV,
            Umlage,
            Aufwand,
            Ertrag,
            Neutral
        }

        public Bilanzgruppe Gruppe { get; set; }

        /// <summary>Amounts on this position are shown on the debit side (negated).</summary>
        public bool Soll { get; set; }

        public bool Deckungsbeitrag { get; set; }

        public bool HasFooterSum { get; set; }

        public virtual ICollection<Bilanzkommentar> Kommentare { get; set; }
    }

    public class Bilanzposition : BilanzpositionBase, IBusinessBaseBebuchbar
    {
        /// <summary>The Kostenarten that book on this position.</summary>
        [InverseProperty(nameof(Kostenart.Bilanzposition))]
        public virtual ICollection<Kostenart> Kostenartzuordnungen { get; set; }

        [NotMapped]
        public IEnumerable<Kostenart> AktiveKostenartzuordnungen => Kostenartzuordnungen?.Where(k => k.DeletedAt == null) ?? Enumerable.Empty<Kostenart>();
    }

    public class Bilanzpositionsebene : BilanzpositionBase, IBusinessBaseSumme
    {
        public virtual ICollection<BilanzpositionBase> Children { get; set; }

        IEnumerable<BusinessBaseObject> IBusinessBaseSumme.Children => Children ?? Enumerable.Empty<BilanzpositionBase>();
    }
}
