namespace Telrovik.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class FractionExtensions
    {
        /// <summary>
        /// Empty input gives 0/1. Otherwise every fraction is scaled to the least common multiple
        /// of all denominators, and the numerators are summed in checked int with one reduction at
        /// the end. 1/2 + 1/3 + 1/6 gives LCM 6 and 3 + 2 + 1 = 6, so 1/1. source is enumerated
        /// several times.
        /// </summary>
        public static Fraction Sum(this IEnumerable<Fraction> source)
        {
            if (!source.Any())
            {
                return new Fraction(0, 1);
            }

            var allDenominatorsDesc = source.Select(f => checked((uint)Math.Abs(f.Denominator))).Distinct().OrderByDescending(e => e);
            // Aggregate without a seed needs at least one element, which the Any check guarantees.
            var commonQuantum = allDenominatorsDesc.Aggregate(Fraction.GetLCM);
            // Zero numerators add nothing and are skipped.
            var numerator = source.Where(f => f.Denominator != 0 && f.Numerator != 0)
                .Sum(f => checked((int)(commonQuantum / f.Denominator) * f.Numerator));
            return new Fraction(numerator, commonQuantum);
        }

        public static Fraction Sum<T>(this IEnumerable<T> source, Func<T, Fraction> selector)
        {
            return source.Select(selector).Sum();
        }

        /// <summary>
        /// Converts double to integer fraction
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="accuracy">
        /// A double representing the target accuracy ie .0001, which would provide a result of '/n 4 decimal
        /// places
        /// </param>
        /// <returns>
        /// Tuple representing integer fraction values of double
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// </exception>
        public static (int, int) ToFraction(this double value, double accuracy = .0001)
        {
            // accuracy is a relative error and must lie strictly between 0 and 1.
            if (accuracy <= 0.0 || accuracy >= 1.0)
            {
                throw new ArgumentOutOfRangeException("accuracy", @"Must be > 0 and < 1.");
            }

            int sign = Math.Sign(value);

            if (sign == -1)
            {
                value = Math.Abs(value);
            }

            // Accuracy is the maximum relative error; convert to absolute maximum error
            double maxError = sign == 0 ? accuracy : value * accuracy;

            // Only the fractional part is approximated: 2.75 gives n = 2 and remainder 0.75.
            int n = (int)Math.Floor(value);
            value -= n;

            // Remainders within maxError of 0 or 1 round to a whole number. 2.99999 with accuracy
            // 1e-4 gives 3/1.
            if (value < maxError)
            {
                return ConversionHelper(sign * n, 1);
            }

            if (1 - maxError < value)
            {
                return ConversionHelper(sign * (n + 1), 1);
            }

            // The lower fraction is 0/1
            int lower_n = 0;
            int lower_d = 1;

            // The upper fraction is 1/1
            int upper_n = 1;
            int upper_d = 1;

            int middle_n;
            int middle_d;

            // Searches between 0/1 and 1/1 by mediants until the mediant lies within maxError of
            // the remainder. AdjustStep collapses runs of moves to the same side.
            while (true)
            {
                // The middle fraction is (lower_n + upper_n) / (lower_d + upper_d)
                middle_n = lower_n + upper_n;
                middle_d = lower_d + upper_d;

                if (middle_d * (value + maxError) < middle_n)
                {
                    // real fraction < middle
                    // middle is our new upper
                    AdjustStep(
                        ref upper_n,
                        ref upper_d,
                        lower_n,
                        lower_d,
                        (un, ud) => (lower_d + ud) * (value + maxError) < (lower_n + un));
                }
                else if (middle_n < (value - maxError) * middle_d)
                {
                    // real fraction > middle
                    // middle is our new lower
                    AdjustStep(
                        ref lower_n,
                        ref lower_d,
                        upper_n,
                        upper_d,
                        (ln, ld) => (ln + upper_n) < (value - maxError) * (ld + upper_d));
                }
                else
                {
                    break;  // We got our solution
                }
            }

            // Puts the integer part back and reapplies the sign. A remainder of 0.75 gives 3/4, so
            // 2.75 becomes (2 * 4 + 3) / 4 = 11/4.
            return ConversionHelper((n * middle_d + middle_n) * sign, middle_d);
        }

        /// <summary>
        /// Converts decimal to integer fraction
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="accuracy">
        /// A double representing the target accuracy ie .0001, which would provide a result of '/n 4 decimal
        /// places
        /// </param>
        /// <returns>
        /// Tuple representing integer fraction values of decimal
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// </exception>
        public static (int, int) ToFraction(this decimal value, double accuracy = .0000000000001)
        {
            // Goes through double, so digits beyond double precision are lost. The default
            // accuracy is 1e-13 relative.
            return ((double)value).ToFraction(accuracy);
        }

  #region INTERNAL
  #region ###################################################

        /// <summary>
        /// Advances the bound (a, b) by (ainc, binc) as long as f holds, stopping at the first step
        /// where f is false. Strides double and then halve, so a run of k steps costs about 2 log2
        /// k tests instead of k. This requires f to turn false only once.
        /// </summary>
        internal static void AdjustStep(
            ref int a,
            ref int b,
            int ainc,
            int binc,
            Func<int, int, bool> f)
        {
            a = a + ainc;
            b = b + binc;
            if (f(a, b))
            {
                var stride = 1;

                do
                {
                    stride *= 2;
                    a = a + ainc * stride;
                    b = b + binc * stride;
                }
                while (f(a, b));

                do
                {
                    stride /= 2;
                    var an = ainc * stride;
                    var bn = binc * stride;
                    if (!f(a - an, b - bn))
                    {
                        a = a - an;
                        b = b - bn;
                    }
                }
                while (stride > 1);
            }
        }

        /// <summary>
        /// Moves the sign to the numerator and keeps the denominator positive: (3, -4) gives (-3,
        /// 4).
        /// </summary>
        internal static (int, int) ConversionHelper(int numerator, int denominator)
        {
            var isNegative = (numerator < 0) != (denominator < 0);

            numerator = Math.Abs(numerator);
            denominator = Math.Abs(denominator);
            return (isNegative ? -numerator : numerator, denominator);
        }
  #endregion

        #endregion
    }
}
