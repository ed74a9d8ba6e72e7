using System;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;

namespace Telrovik.DataModels.Controlling.IBL
{
    /// <summary>
    /// Stellt eine mögliche Verteilungsart dar, für die im IBL-Auftrag Kapazitäten
    /// erfasst oder verlangt werden können.
    /// </summary>
    [PermissionHandler(typeof(VollzugriffPermissionHandler<Verteilungsart>))]
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, FunctionConstants.ControllingFunctions.IBL)]
    public class Verteilungsart : EntityBase, INotDeletable, IHasKostenart, IHasKostenstelle
    {
        /// <summary>
        /// Die Bezeichnung der Art.
        /// </summary>
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// Die Id der Kostenart.
        /// </summary>
        public int KostenartId { get; set; }

        /// <summary>
        /// Die mit der Art verbundene Kostenart.
        /// </summary>
        public virtual Kostenart Kostenart { get; set; }

        /// <summary>
        /// Die Id der Kostenstelle.
        /// </summary>
        public int KostenstelleId { get; set; }

        /// <summary>
        /// Die Kostenstelle, auf der die Aktivitäten zu buchen sind.
        /// </summary>
        public virtual Kostenstelle Kostenstelle { get; set; }

        /// <summary>
        /// Der Löschzeitpunkt.
        /// </summary>
        public DateTime? DeletedAt { get; set; }

        /// <summary>
        /// Die Id der Person, die den Eintrag gelöscht hat.
        /// </summary>
        public int? DeletedById { get; set; }

        /// <summary>
        /// Die Person, die den Eintrag gelöscht hat.
        /// </summary>
        public virtual Person DeletedBy { get; set; }
    }
}
