/*
 * Project hierarchy. ProjektBase adds optional Kostenstelle and Geschäftsfeld links, Cluster is an
 * inner node whose Children may be projects or further clusters, and Projekt is the bookable leaf.
 * PermissionChecker reads Projekt's VerantwortlicherId, StellvertreterId and AccessControlList to
 * decide responsibility and access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Business
{
    public abstract class ProjektBase : BusinessBaseObject<ProjektBase, Cluster>
    {
        public int? KostenstelleId { get; set; }

        public virtual KostenstelleBase Kostenstelle { get; set; }

        public int? GeschäftsfeldId { get; set; }

        public virtual Geschäftsfeld Geschäftsfeld { get; set; }
    }

    public class Cluster : ProjektBase, IBusinessBaseSumme
    {
        public virtual ICollection<ProjektBase> Children { get; set; }

        /// <summary>
        /// Exposes Children through IBusinessBaseSumme and returns an empty sequence when the
        /// collection is null, so callers can enumerate it without a null check.
        /// </summary>
        IEnumerable<BusinessBaseObject> IBusinessBaseSumme.Children => Children ?? Enumerable.Empty<ProjektBase>();
    }

    public class Projekt : ProjektBase, IBusinessBaseBebuchbar, IResponsible, IAccessListControlled
    {
        public int VerantwortlicherId { get; set; }

        public virtual Person Verantwortlicher { get; set; }

        /// <summary>
        /// Optional deputy; when it is set, PermissionChecker treats the deputy exactly like the
        /// responsible person.
        /// </summary>
        public int? StellvertreterId { get; set; }

        public virtual Person Stellvertreter { get; set; }

        /// <summary>
        /// A long-term project has no fixed period and is always current.
        /// </summary>
        public bool Langzeitprojekt { get; set; }

        public DateTime? Projektbeginn { get; set; }

        public DateTime? Projektende { get; set; }

        public bool Abgeschlossen { get; set; }

        public int? AccessControlListId { get; set; }

        public virtual AccessControlList AccessControlList { get; set; }
    }
}
