/*
 * Abstract entity for the outcome of a review, holding the result, its date, the reviewing person
 * and a comment. Validation requires a comment when the result is Falsch. The class is marked with
 * a read requirement for the Rechnungseingang function and with PrüfungsergebnisEventHandler as
 * its entity event handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>Ergebnis einer Prüfung</summary>
    [EntityEventHandler(typeof(PrüfungsergebnisEventHandler))]
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Read, FunctionConstants.Rechnungseingang)]
    public abstract class Prüfungsergebnis : Minimal, IValidatableObject
    {
        /// <summary>
        /// Neustart and Aufhebung results change the invoice's past reviews when saved; see
        /// PrüfungsergebnisEventHandler.
        /// </summary>
        public PrüfungsergebnisResult Result { get; set; }

        public DateTime Date { get; set; }

        public virtual Person CheckedBy { get; set; }
        /// <summary>
        /// Key of CheckedBy; by Entity Framework naming convention this int is the foreign key
        /// behind the navigation.
        /// </summary>
        public int CheckedById { get; set; }
        
        public string Comment { get; set; }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // A Falsch result needs a comment; an empty string counts as missing.
            if (Result == PrüfungsergebnisResult.Falsch && string.IsNullOrEmpty(Comment))
            {
                // Example: Falsch with Comment "" yields this error, while Comment " " passes,
                // since whitespace is not empty; both Result and Comment are named as members in
                // error.
                yield return new ValidationResult("Wenn das Prüfungsergebnis falsch ist muss ein Kommentar eingegeben werden.", new [] { nameof(Result), nameof(Comment) });
            }
        }
    }

    class PrüfungsergebnisConfiguration : EntityTypeConfiguration<Prüfungsergebnis>
    {
        /// <summary>
        /// The constructor adds no settings, so this type is mapped by convention only.
        /// </summary>
        public PrüfungsergebnisConfiguration()
        {
        }
    }
}
