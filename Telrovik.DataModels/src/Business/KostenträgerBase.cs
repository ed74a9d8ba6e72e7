/*
 * Defines the Kostenträger hierarchy in the same shape as the other cost hierarchies.
 * Geschäftsfeld groups children, and Kostenträger is the bookable leaf with responsible people,
 * locks, a remark, an optional Kostenstelle, a required Leistungstyp, Leistungsgruppen and an
 * access list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// Sets the table name explicitly to this exact string instead of leaving it to EF conventions.
    /// </summary>
    [Table("KostenträgerBase")]
    public abstract class KostenträgerBase : BusinessBaseObject<KostenträgerBase, Geschäftsfeld>
    {
    }

    public class Geschäftsfeld : KostenträgerBase, IBusinessBaseSumme
    {
        public virtual ICollection<KostenträgerBase> Children { get; set; }

        /// <summary>
        /// Yields an empty sequence rather than null when Children is unset.
        /// </summary>
        IEnumerable<BusinessBaseObject> IBusinessBaseSumme.Children => Children ?? Enumerable.Empty<KostenträgerBase>();
    }

    public class Kostenträger : KostenträgerBase, IBusinessBaseBebuchbar, IHasSperre, IResponsible, IAccessListControlled
    {
        public int VerantwortlicherId { get; set; }

        public virtual Person Verantwortlicher { get; set; }

        public int? StellvertreterId { get; set; }

        public virtual Person Stellvertreter { get; set; }

        public bool Buchungssperre { get; set; }

        public bool Planungssperre { get; set; }

        /// <summary>A remark starting with "[intern]" marks an internal Kostenträger.</summary>
        public string Bemerkung { get; set; }

        /// <summary>
        /// The Kostenstelle (Abteilung) the Kostenträger belongs to.
        /// </summary>
        public int? KostenstelleId { get; set; }

        public virtual Kostenstelle Kostenstelle { get; set; }

        /// <summary>
        /// Non-nullable, so a Kostenträger always needs a Leistungstyp, unlike the optional
        /// Kostenstelle above.
        /// </summary>
        public int LeistungstypId { get; set; }

        public virtual Leistungstyp Leistungstyp { get; set; }

        /// <summary>
        /// Many-to-many with Leistungsgruppe.Kostenträger, kept in a join table as set up in
        /// KostenträgerConfiguration.
        /// </summary>
        public virtual ICollection<Leistungsgruppe> Leistungsgruppen { get; set; }

        public int? AccessControlListId { get; set; }

        public virtual AccessControlList AccessControlList { get; set; }
    }
}
