using System;
using System.Collections.Generic; using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;
using System.Linq.Expressions;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using static Telrovik.Shared.Functions;
using Telrovik.Utils;

namespace Telrovik.DataModels.Controlling.IBL
{
    /// <summary>
    /// Stellt einen Auftrag für den Bereich IBL dar.
    /// </summary>
    [PermissionHandler(typeof(AuftragPermissionHandler))]
    public class Auftrag : EntityBase, IValidatableObject, IHasKostenstelle, IHasKostenträger, IHasProjekt
    {
        /// <summary>
        /// Die Id der Auftragsart.
        /// </summary>
        public int AuftragsartId { get; set; }

        /// <summary>
        /// Die Auftragsart.
        /// </summary>
        public virtual Auftragsart Auftragsart { get; set; }

        /// <summary>
        /// Die Bezeichnung des Auftrags.
        /// </summary>
        [Required]
        public string Bezeichnung { get; set; }

        /// <summary>
        /// Die Id des Auftraggebers.
        /// </summary>
        public int AuftraggeberId { get; set; }

        /// <summary>
        /// Der Auftraggeber.
        /// </summary>
        public virtual Person Auftraggeber { get; set; }

        /// <summary>
        /// Das Wunschdatum des Auftraggebers.
        /// </summary>
        public DateTime? Wunschtermin { get; set; }

        /// <summary>
        /// Die Id der Kostenstelle.
        /// </summary>
        public int KostenstelleId { get; set; }

        /// <summary>
        /// Die Kostenstelle, auf der die Aktivitäten zu buchen sind.
        /// </summary>
        public virtual Kostenstelle Kostenstelle { get; set; }

        /// <summary>
        /// Die Id des Kostenträgers.
        /// </summary>
        public int? KostenträgerId { get; set; }

        /// <summary>
        /// Der Kostenträger, auf den die Aktivitäten zu buchen sind (optional).
        /// </summary>
        public virtual Kostenträger Kostenträger { get; set; }

        /// <summary>
        /// Die Id des Projekts.
        /// </summary>
        public int? ProjektId { get; set; }

        /// <summary>
        /// Das Projekt, auf das die Aktivitäten zu buchen sind (optional).
        /// </summary>
        public virtual Projekt Projekt { get; set; }

        /// <summary>
        /// Das Abschlussdatum des Auftrags.
        /// </summary>
        public DateTime? Abschlussdatum { get; set; }

        /// <summary>
        /// Die für den Auftrag aufgewendete Zeit.
        /// </summary>
        public decimal Arbeitszeit { get; set; }

        /// <summary>
        /// Zusätzliche Informationen zum Auftrag.
        /// </summary>
        public string Bemerkung { get; set; }

        /// <summary>
        /// Die für den Auftrag erbrachten Leistungen.
        /// </summary>
        public virtual ICollection<Auftragsleistung> Leistungen { get; set; }

        /// <summary>
        /// Die für den Auftrag auszuführenden Tätigkeiten.
        /// </summary>
        public virtual ICollection<Auftragsausführung> Ausführungen { get; set; }

        /// <inheritdoc cref="IValidatableObject.Validate(ValidationContext)"/>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // A missing Wunschtermin is allowed. Only the date parts are compared, so a wish for
            // later on the creation day still passes.
            if (Wunschtermin != null)
            {
                if (Wunschtermin.Value.Date < CreatedAt.Date)
                {
                    yield return new ValidationResult("Das Wunschdatum kann nicht vor dem Auftragsdatum liegen.", new[] { "Wunschtermin" });
                }
            }
        }
    }

    class AuftragConfiguration : EntityTypeConfiguration<Auftrag>
    {
        public AuftragConfiguration()
        {
            // Each Leistung and each Ausführung needs its Auftrag. Neither can be stored without
            // one.
            this.HasMany(o => o.Leistungen)
                .WithRequired(o => o.Auftrag);

            this.HasMany(o => o.Ausführungen)
                .WithRequired(o => o.Auftrag);
        }
    }

    class AuftragPermissionHandler : EntityPermissionHandler<Auftrag>
    {
        /// <summary>
        /// Anyone may create an Auftrag. Visibility and write access are limited by the required
        /// predicate and IsWritable.
        /// </summary>
        public override bool CanCreate(Person person)
        {
            return true;
        }

        public override Expression<Func<Auftrag, bool>> GetPredicate(Person person)
        {
            return null;
        }

        /// <summary>
        /// This filter is built as an expression so it can run in the query. The function check is
        /// evaluated once, outside the lambda, so the query only sees a constant.
        /// </summary>
        public override Expression<Func<Auftrag, bool>> GetRequiredPredicate(Person person)
        {
            var isZentralePlanungPermissioned = person.SatisfiesFunction(ControllingFunctions.ZentralePlanung);
            // A closed Auftrag whose Auftragsart is deleted is hidden. A denied Kostenart hides
            // the Auftrag. Central planning Kostenarten need the ZentralePlanung function. Beyond
            // that, one of these must hold: full Kostenart access without a denied Kostenstelle,
            // full Kostenstelle or Kostenträger access, or allowed access to both Kostenstelle and
            // Kostenträger.
            return e => (
                !(e.Abschlussdatum != null && e.Auftragsart.DeletedAt != null)
                && !PermissionChecker.IsKostenartDenied(e.Auftragsart, person)
                && (!e.Auftragsart.Kostenart.ZentralePlanung || isZentralePlanungPermissioned)
                && ((PermissionChecker.HasKostenartVollzugriff(e.Auftragsart, person) && !PermissionChecker.IsKostenstelleDenied(e.Auftragsart, person))
                    || (PermissionChecker.IsKostenartAllowed(e.Auftragsart, person, false)
                        && (PermissionChecker.HasKostenstelleVollzugriff(e, person)
                            || (e.Kostenträger != null && PermissionChecker.HasKostenträgerVollzugriff(e, person))
                            || (PermissionChecker.IsKostenstelleAllowed(e, person, true)
                                && e.Kostenträger != null && PermissionChecker.IsKostenträgerAllowed(e, person, true))
                        )
                    )
                ));
        }

        /// <summary>
        /// The checks run in a fixed order: the denials first, then full Kostenart access, then
        /// Kostenstelle and Kostenträger. Moving a grant above a denial would let a denied person
        /// write.
        /// </summary>
        public override bool IsWritable(Auftrag entity, Person person)
        {
            if (PermissionChecker.IsKostenartDenied(entity.Auftragsart, person))
            {
                return false;
            }
            if (entity.Auftragsart.Kostenart.ZentralePlanung && !person.SatisfiesFunction(ControllingFunctions.ZentralePlanung))
            {
                return false;
            }

            if (PermissionChecker.HasKostenartVollzugriff(entity.Auftragsart, person)
                && !PermissionChecker.IsKostenstelleDenied(entity.Auftragsart, person))
            {
                return true;
            }

            if (!PermissionChecker.IsKostenartAllowed(entity.Auftragsart, person, false))
            {
                return false;
            }

            // An Auftrag with no Kostenstelle loaded cannot be checked and is not writable.
            if (entity.Kostenstelle == null)
            {
                return false;
            }

            // An explicit denial on the Kostenstelle, or on a set Kostenträger, overrides any full
            // access checked below.
            if (PermissionChecker.IsKostenstelleDenied(entity, person)
                || entity.Kostenträger != null && PermissionChecker.IsKostenträgerDenied(entity, person))
            {
                return false;
            }

            if (PermissionChecker.HasKostenstelleVollzugriff(entity, person)
                || entity.Kostenträger != null && PermissionChecker.HasKostenträgerVollzugriff(entity, person))
            {
                return true;
            }

            // Without a Kostenträger, allowed or responsible access to the Kostenstelle alone is
            // not enough.
            if (entity.Kostenträger == null)
            {
                return false;
            }

            return PermissionChecker.IsKostenstelleAllowedOrResponsible(entity, person, false)
                && PermissionChecker.IsKostenträgerAllowedOrResponsible(entity, person, false);
        }
    }
}
