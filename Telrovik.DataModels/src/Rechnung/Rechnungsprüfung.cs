using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>
    /// Review step on the invoice as a whole.
    /// </summary>
    public class Rechnungsprüfung : Prüfung
    {
        /// <summary>For how many splits the step is (all at once, one, or none).</summary>
        public AufteilungScope AufteilungScope { get; set; }

        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if ((Persons == null || !Persons.Any()) && (Groups == null || !Groups.Any()) && !CanRechnungsverantwortlicherAudit && !CanKostenstelleAudit)
            {
                yield return new ValidationResult("Die Prüfung kann von niemandem geprüft werden.", new[] { nameof(Persons), nameof(Groups), nameof(CanRechnungsverantwortlicherAudit), nameof(CanKostenstelleAudit) });
            }
        }
    }
}
