/*
 * Abstract audit step of a WorkflowDefinition that records who may audit: chosen persons and
 * groups, the persons expanded from those groups, and flags for further auditors. Each subclass
 * supplies its own Validate rules. The configuration maps the three person and group lists
 * many-to-many.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Rechnung
{
    public abstract class Prüfung : Minimal, IValidatableObject
    {
        public int WorkflowDefinitionId { get; set; }
        public virtual WorkflowDefinition WorkflowDefinition { get; set; }

        [Required]
        public string Name { get; set; }

        public int Color { get; set; }

        /// <summary>Explizit ausgewählte Personen.</summary>
        public virtual ICollection<Person> Persons { get; set; }
        /// <summary>Durch die Gruppen expandierte Personen.</summary>
        public virtual ICollection<Person> ActualPersons { get; set; }

        /// <summary>Explizit ausgewählte Gruppen.</summary>
        public virtual ICollection<Group> Groups { get; set; }

        public bool CanRechnungsverantwortlicherAudit { get; set; }
        public bool CanKostenstelleAudit { get; set; }

        public bool RequireObjectPermissions { get; set; }

        /// <summary>Gibt an ob die Personen, welche diese Prüfung bereits bestanden haben ausgeschlossen werden sollen.</summary>
        public bool ExcludePreviousAuditors { get; set; }

        /// <summary>Name der Prüfungsgruppe.</summary>
        public string GroupName { get; set; }

        /// <summary>
        /// This is abstract so each step type decides which auditor setups are valid, as
        /// Aufteilungsprüfung does with its extra flag.
        /// </summary>
        public abstract IEnumerable<ValidationResult> Validate(ValidationContext validationContext);
    }

    class PrüfungConfiguration : EntityTypeConfiguration<Prüfung>
    {
        public PrüfungConfiguration()
        {
            // None of the three lists has a navigation back from Person or Group, so each
            // relationship gets its own link table.
            HasMany(o => o.Persons).WithMany();
            HasMany(o => o.Groups).WithMany();
            HasMany(o => o.ActualPersons).WithMany();
        }
    }
}
