/*
 * Defines the shared shape of conditions that name a property, choose a ConditionOperator and
 * carry a comparison value as a string. Through IValidatableObject, data-annotation validation
 * calls Validate, which checks only that a value is not supplied together with an operator that
 * takes none. Derived classes inherit these checks and may extend them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Telrovik.Shared;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>
    /// Base of conditions that compare a named property with Value using Operator.
    /// </summary>
    public abstract class PropertyCondition : Condition, IValidatableObject
    {
        public string Property { get; set; }

        public ConditionOperator Operator { get; set; }

        /// <summary>
        /// Value is kept as a string whatever the type of the named property, and it must stay null
        /// for the four unary operators.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Virtual, so a derived condition can add its own checks, but an override keeps these only
        /// if it also yields the base results.
        /// </summary>
        public virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // The four unary operators compare nothing, so Value must be null; an empty string
            // still counts as a value. Other operators are not checked here.
            switch (Operator)
            {
                case ConditionOperator.IsTrue:
                    // Example: Operator IsTrue with Value "" yields one error, since "" is not
                    // null, while Value null yields nothing; each case yields at most one result.
                    if (Value != null)
                    {
                        // Only Value is named as the member in error, since the operator itself is
                        // allowed.
                        yield return new ValidationResult("Wenn die Bedingung \"trifft zu\" gesetzt ist, darf kein Wert angegeben werden.",
                            new[] { nameof(Value) });
                    }
                    break;

                case ConditionOperator.IsFalse:
                    if (Value != null)
                    {
                        yield return new ValidationResult("Wenn die Bedingung \"trifft nicht zu\" gesetzt ist, darf kein Wert angegeben werden.",
                            new[] { nameof(Value) });
                    }
                    break;

                case ConditionOperator.Empty:
                    if (Value != null)
                    {
                        yield return new ValidationResult("Wenn die Bedingung \"ist leer\" gesetzt ist, darf kein Wert angegeben werden.",
                            new[] { nameof(Value) });
                    }
                    break;

                case ConditionOperator.NotEmpty:
                    if (Value != null)
                    {
                        yield return new ValidationResult("Wenn die Bedingung \"ist nicht leer\" gesetzt ist, darf kein Wert angegeben werden.",
                            new[] { nameof(Value) });
                    }
                    break;
            }
        }
    }
}
