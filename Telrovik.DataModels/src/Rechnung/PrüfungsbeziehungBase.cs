/*
 * Common base of workflow edges. The marker interfaces IHasSource and IHasTarget decide which ends
 * an edge may have, and Validate enforces that.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Rechnung
{
    public abstract class PrüfungsbeziehungBase : Minimal, IValidatableObject
    {
        /// <summary>
        /// WorkflowDefinitionId is the second key column, so an edge is keyed within its workflow.
        /// </summary>
        [Key]
        [ForeignKey("WorkflowDefinition")]
        [Column(Order = 2)]
        public int WorkflowDefinitionId { get; set; }
        public WorkflowDefinition WorkflowDefinition { get; set; }

        public virtual Prüfung Source { get; set; }
        public int? SourceId { get; set; }

        public virtual Prüfung Target { get; set; }
        public int? TargetId { get; set; }

        public int Priority { get; set; }

        public virtual ICollection<Condition> Conditions { get; set; }

        /// <summary>
        /// Rejects an end that is set on a type lacking its marker, e.g. an Endbeziehung with a
        /// TargetId.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (!(this is IHasSource) && (Source != null || SourceId.HasValue))
            {
                yield return new ValidationResult("Die Quelle der Beziehung muss leer sein.", new[] { nameof(Source), nameof(SourceId) });
            }

            if (!(this is IHasTarget) && (Target != null || TargetId.HasValue))
            {
                yield return new ValidationResult("Das Ziel der Beziehung muss leer sein.", new[] { nameof(Target), nameof(TargetId) });
            }

            // A loop is reported only when the navigations and the ids are both equal. Two
            // unloaded navigations with equal ids count as a loop, but equal ids with only one
            // navigation loaded do not.
            if ((this is IHasSource && this is IHasTarget) && Source == Target && SourceId == TargetId)
            {
                yield return new ValidationResult("Quelle und Ziel müssen unterschiedlich sein.", new[] { nameof(Source), nameof(SourceId), nameof(Target), nameof(TargetId) });
            }
        }
    }
}
