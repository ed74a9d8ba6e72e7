using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.Shared;

namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// Spreads a yearly amount over the months by the shares of its Verteilungen.
    /// </summary>
    public class Saisonkurve : EntityBase
    {
        [Required]
        public string Name { get; set; }

        public virtual ICollection<SaisonkurveVerteilung> Verteilungen { get; set; }

        /// <summary>
        /// Turns a decimal share into a reduced fraction, e.g. 0.25 into (1, 4).
        /// </summary>
        public static (int numerator, int denominator) ShortenFraction(decimal value)
        {
            int denominator = 1;
            while (decimal.Truncate(value) != value)
            {
                value *= 10;
                denominator *= 10;
            }

            int numerator = (int)value;
            int a = System.Math.Abs(numerator), b = denominator;
            while (b != 0)
            {
                var t = a % b;
                a = b;
                b = t;
            }

            return a == 0 ? (numerator, denominator) : (numerator / a, denominator / a);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Share of one month (1 to 12) of a Saisonkurve.
    /// </summary>
    public class SaisonkurveVerteilung : EntityBase
    {
        public int ParentId { get; set; }

        [ForeignKey(nameof(ParentId))]
        public virtual Saisonkurve Parent { get; set; }

        [Range(1, 12)]
        public int Monat { get; set; }

        public Fraction Anteil { get; set; }
    }
}
