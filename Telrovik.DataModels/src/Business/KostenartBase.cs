/*
 * Defines the Kostenart hierarchy: an abstract base, a grouping node Kontengruppe that holds
 * children, and a bookable leaf Kostenart. Kostenart carries planning flags, descriptive texts,
 * and optional links to a season curve, two balance positions, a tax key and an access list. The
 * parent and child wiring comes from KostenartBaseConfiguration.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Permission;

namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// The second type argument is the group type, since the inverse of Parent is
    /// Kontengruppe.Children.
    /// </summary>
    public abstract class KostenartBase : BusinessBaseObject<KostenartBase, Kontengruppe>
    {
    }

    public class Kontengruppe : KostenartBase, IBusinessBaseSumme
    {
        public virtual ICollection<KostenartBase> Children { get; set; }

        /// <summary>
        /// Returns an empty sequence instead of null when Children is unset, so code working
        /// through IBusinessBaseSumme can enumerate without a null check; the items are exposed as
        /// BusinessBaseObject.
        /// </summary>
        IEnumerable<BusinessBaseObject> IBusinessBaseSumme.Children => Children ?? Enumerable.Empty<KostenartBase>();
    }

    public class Kostenart : KostenartBase, IBusinessBaseBebuchbar, IAccessListControlled
    {
        public Kostenträgerrelevanz Kostenträgerrelevanz { get; set; }

        public bool Rechnungseingang { get; set; }

        public bool Rechnungswesen { get; set; }

        public bool Artikelplanung { get; set; }

        public bool ZentralePlanung { get; set; }

        public bool AusPlanAusschließen { get; set; }

        public bool Inventar { get; set; }

        public bool Detail { get; set; }

        public string Abgrenzung { get; set; }

        public string Hinweise { get; set; }

        public string Beispiele { get; set; }

        public string Kostenstellen { get; set; }

        public string DefaultBuchungstext { get; set; }

        public Verteilung Verteilung { get; set; }

        public int? SaisonkurveId { get; set; }

        public virtual Saisonkurve Saisonkurve { get; set; }

        /// <summary>
        /// Each nullable id pairs with the navigation of the same name by EF convention, and null
        /// means no link.
        /// </summary>
        public int? BilanzpositionId { get; set; }

        public virtual Bilanzposition Bilanzposition { get; set; }

        /// <summary>
        /// A second, independent balance position; it may be null while BilanzpositionId is set, or
        /// the other way round.
        /// </summary>
        public int? AlternativeBilanzpositionId { get; set; }

        public virtual Bilanzposition AlternativeBilanzposition { get; set; }

        public int? SteuerschlüsselId { get; set; }

        public virtual Steuerschlüssel Steuerschlüssel { get; set; }

        public virtual ICollection<Finanzpositionszuordnung> Finanzpositionszuordnungen { get; set; }

        public int? AccessControlListId { get; set; }

        public virtual AccessControlList AccessControlList { get; set; }
    }
}
