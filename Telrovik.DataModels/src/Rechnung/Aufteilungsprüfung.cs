/*
 * Audit step for invoice splits that adds a third audit flag to those of Prüfung and rejects a
 * setup in which no one could audit.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Rechnung
{
    public class Aufteilungsprüfung : Prüfung
    {
        public bool CanAufteilungsverantwortlicherAudit { get; set; }

        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Fails only when no person or group is chosen, with null and empty treated alike, and
            // all three audit flags are false; any one of them is enough.
            if ((Persons == null || !Persons.Any()) && (Groups == null || !Groups.Any()) && !CanRechnungsverantwortlicherAudit && !CanKostenstelleAudit && !CanAufteilungsverantwortlicherAudit)
            {
                yield return new ValidationResult("Die Prüfung kann von niemandem geprüft werden.", new[] { nameof(Persons), nameof(Groups), nameof(CanRechnungsverantwortlicherAudit), nameof(CanKostenstelleAudit), nameof(CanAufteilungsverantwortlicherAudit) });
            }
        }
    }
}
