/*
 * Models a tax key: a required name, a unique key number from 0 to 999, a rate stored as a
 * fraction from 0 to 1, and a tax type; validation forbids a nonzero rate when the type is None.
 */
namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    using Base;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class Steuerschlüssel : Minimal, IValidatableObject
    {
        [Required]
        public string Name { get; set; }

        [Required, Index(IsUnique = true), Range(0, 999)]
        public int Schlüssel { get; set; }

        [Required, Range(0, 1)]
        public decimal Steuersatz { get; set; }

        public Steuertyp Typ { get; set; }
        public bool IsDeleted { get; set; }

        #region Validation

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // The default decimal value is 0, so any nonzero rate with Typ None yields one error
            // that is tied to both Typ and Steuersatz.
            if (Typ is Steuertyp.None && Steuersatz != default)
            {
                yield return new ValidationResult("Der Steuersatz eines nicht steuerbaren Steuerschlüssels muss 0 sein.", new[] { "Typ", "Steuersatz" });
            }
        }

        #endregion Validation

        public override string ToString()
        {
            if (Typ is Steuertyp.None)
                return Name;
            // P0 shows the fraction as a whole percentage: rate 0.19, name X and key 5 give about
            // "19 % X (5)", with spacing depending on the culture.
            return $"{Steuersatz:P0} {Name} ({Schlüssel})";
        }
    }

    public enum Steuertyp
    {
        None,
        Netto,
        Brutto,
        NettoVSt,
        Umsatzsteuer,
        Ausgangssteuer
    }
}
