/*
 * Defines the Kostenstelle hierarchy. Geschäftsbereich groups children, and Kostenstelle is the
 * bookable leaf with a responsible person, an optional deputy, booking and planning locks,
 * assigned Kostenträger and an access list.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Business
{
    public abstract class KostenstelleBase : BusinessBaseObject<KostenstelleBase, Geschäftsbereich>
    {
        public string Kommentar { get; set; }

        /// <summary>
        /// Projects whose Kostenstelle this is.
        /// </summary>
        public virtual ICollection<ProjektBase> Projekte { get; set; }
    }

    public class Geschäftsbereich : KostenstelleBase, IBusinessBaseSumme
    {
        public virtual ICollection<KostenstelleBase> Children { get; set; }

        /// <summary>
        /// Falls back to an empty sequence when Children is null, so enumeration never fails on an
        /// unset collection.
        /// </summary>
        IEnumerable<BusinessBaseObject> IBusinessBaseSumme.Children => Children ?? Enumerable.Empty<KostenstelleBase>();
    }

    public class Kostenstelle : KostenstelleBase, IBusinessBaseBebuchbar, IHasSperre, IResponsible, IAccessListControlled
    {
        /// <summary>
        /// Non-nullable, so every Kostenstelle must reference a Verantwortlicher; the deputy below
        /// is optional.
        /// </summary>
        public int VerantwortlicherId { get; set; }

        public virtual Person Verantwortlicher { get; set; }

        public int? StellvertreterId { get; set; }

        public virtual Person Stellvertreter { get; set; }

        public bool Buchungssperre { get; set; }

        public bool Planungssperre { get; set; }

        /// <summary>
        /// Inverse of Kostenträger.Kostenstelle, as configured in KostenträgerConfiguration.
        /// </summary>
        public virtual ICollection<Kostenträger> Kostenträger { get; set; }

        public int? AccessControlListId { get; set; }

        public virtual AccessControlList AccessControlList { get; set; }
    }
}
