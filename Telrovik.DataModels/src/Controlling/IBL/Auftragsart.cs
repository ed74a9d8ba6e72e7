using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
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
    /// Stellt eine Auftragsart dar, wie sie für IBL-Aufträge verwendet wird.
    /// </summary>
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, FunctionConstants.ControllingFunctions.IBL)]
    [PermissionHandler(typeof(AuftragsartPermissionHandler))]
    public class Auftragsart : EntityBase, INotDeletable, IHasKostenart, IHasKostenstelle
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
        /// Der Verrechnungssatz für die Leistungen in bpts.
        /// </summary>
        public decimal Verrechnungssatz { get; set; }

        /// <summary>
        /// Die mit der Auftragsart verknüpften Leistungsarten.
        /// </summary>
        public virtual ICollection<Leistungsart> Leistungsarten { get; set; }

        /// <summary>
        /// Die mit der Auftragsart verknüpften Anweisungsarten.
        /// </summary>
        public virtual ICollection<Anweisungsart> Anweisungsarten { get; set; }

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

    /// <summary>
    /// Both links are declared from the Auftragsart side only, with no navigation back.
    /// </summary>
    class AuftragsartConfiguration : EntityTypeConfiguration<Auftragsart>
    {
        public AuftragsartConfiguration()
        {
            this.HasMany(o => o.Leistungsarten);

            this.HasMany(o => o.Anweisungsarten);
        }
    }

    /// <summary>
    /// Write access follows full access through the base handler. Reading also needs the Kostenart
    /// to be allowed.
    /// </summary>
    class AuftragsartPermissionHandler : VollzugriffPermissionHandler<Auftragsart>
    {
        public override System.Linq.Expressions.Expression<Func<Auftragsart, bool>> GetRequiredPredicate(Person person)
        {
            // The third argument differs from the Kostenart check in the Auftrag predicate, which
            // passes false.
            return e => PermissionChecker.IsKostenartAllowed(e, person, true);
        }

    }
}
