/*
 * Represents an exact rational number as an int numerator and denominator. Each constructor that
 * takes values reduces them by their greatest common divisor and moves the sign onto the
 * numerator. This lets Equals, GetHashCode and the comparison operators work directly on the
 * stored parts. Addition and subtraction bring both operands to the least common multiple of their
 * denominators through GetLCM and GetGCD. Multiplication and division widen to long and leave
 * reduction and range checking to the long constructor. The decimal and double constructors
 * approximate their input through ToFraction, and the explicit conversions and IConvertible
 * members turn a fraction back into ordinary numbers.
 */
namespace Telrovik.Shared
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    [ComplexType]
    [Serializable]
    [DataContract]
    public sealed class Fraction : IEquatable<Fraction>, IConvertible
    {
        /// <summary>
        /// Leaves Numerator and Denominator at 0 and does no reduction; apart from this, the
        /// private setters are the only way to set the parts.
        /// </summary>
        public Fraction()
        {
        }

        public Fraction(int numerator, int denominator)
        {
            // A zero denominator is rejected before any state is set, so new Fraction(5, 0) throws
            // DivideByZeroException.
            if (denominator == 0)
            {
                throw new DivideByZeroException();
            }

            this.Numerator = numerator;
            this.Denominator = denominator;
            // Shorten both reduces and normalises the sign, so new Fraction(4, -6) ends as -2/3.
            this.Shorten();
        }

        /// <summary>
        /// Lets the decimal and double constructors chain the (numerator, denominator) tuple from
        /// ToFraction into the int constructor, so those values are reduced the same way.
        /// </summary>
        private Fraction((int, int) fraction)
            : this(fraction.Item1, fraction.Item2)
        {
        }

        /// <summary>
        /// Addition and subtraction land here because their uint common denominator converts
        /// implicitly to long but not to int. Multiplication and division use it too. Working in
        /// long lets products of two int parts be reduced before they must fit back into int.
        /// </summary>
        public Fraction(long numerator, long denominator)
        {
            if (denominator == 0)
            {
                throw new DivideByZeroException();
            }

            // Euclid's algorithm. divisor ends as the greatest common divisor, for example 6 for 12 and 18.
            long divisor = Math.Abs(numerator);
            // With a negative denominator the divisor can come out negative: 4 and -6 leave
            // divisor -2, giving 4/-2 = -2 over -6/-2 = 3. A zero numerator leaves divisor equal
            // to the denominator, so 0/-7 becomes 0/1.
            for (long next = denominator; next != 0;)
            {
                long rem = divisor % next;
                divisor = next;
                next = rem;
            }

            long newNumerator, newDenominator;
            if (divisor != 0)
            {
                newNumerator = numerator / divisor;
                newDenominator = denominator / divisor;
            }
            else
            {
                newNumerator = numerator;
                newDenominator = denominator;
            }

            // Moving the sign to the numerator keeps the denominator positive, which the
            // comparison operators and the range check below rely on.
            if (newDenominator < 0)
            {
                newNumerator = -newNumerator;
                newDenominator = -newDenominator;
            }

            // The check runs after reduction. For example, 2 * int.MaxValue over 2 reduces to
            // int.MaxValue/1 and fits, while 3000000000/7 cannot be reduced and throws
            // ArithmeticException. Only the upper bound of the denominator needs checking because
            // it is positive here.
            if (newNumerator > int.MaxValue || newNumerator < int.MinValue || newDenominator > int.MaxValue)
            {
                throw new ArithmeticException("Teile des Bruchs sind zu groß.");
            }

            this.Numerator = (int)newNumerator;
            this.Denominator = (int)newDenominator;
        }

        public Fraction(decimal number)
            : this(number.ToFraction())
        {
        }

        public Fraction(double number)
            : this(number.ToFraction())
        {
        }

        /// <summary>
        /// Does the same Euclid reduction and sign normalisation as the long constructor, in place
        /// on the int parts. For example, 12/18 gives divisor 6 and becomes 2/3, and 0/5 gives
        /// divisor 5 and becomes 0/1.
        /// </summary>
        private void Shorten()
        {
            // Math.Abs throws OverflowException for int.MinValue, so a numerator of int.MinValue
            // fails here.
            int divisor = Math.Abs(this.Numerator);
            for (int next = this.Denominator; next != 0;)
            {
                var rem = divisor % next;
                divisor = next;
                next = rem;
            }

            if (divisor != 0)
            {
                this.Numerator /= divisor;
                this.Denominator /= divisor;
            }

            if (this.Denominator < 0)
            {
                this.Numerator = -this.Numerator;
                this.Denominator = -this.Denominator;
            }
        }

        /// <summary>
        /// Carries the sign of the value.
        /// </summary>
        [DataMember]
        public int Numerator { get; private set; }

        /// <summary>
        /// Positive after any value-taking constructor. Equals compares it directly, so two
        /// fractions are equal only when their stored parts match.
        /// </summary>
        [DataMember]
        public int Denominator { get; private set; }

        /// <summary>
        /// If this.Denominator is not equal to the other.Denominator, this function calculates the amount this and other
        /// would have to be in
        /// order to have the same denominator.
        /// Otherwise this returns this.Numerator, this.Denominator
        /// </summary>
        private (int, int) InTermsOf(Fraction other)
        {
            if (this.Denominator != other.Denominator)
            {
                // checked makes an int overflow in either product throw OverflowException; for
                // example, 1/2 in terms of 1/3 gives (3, 6).
                return checked(
                           (this.Numerator * other.Denominator,
                            this.Denominator * other.Denominator));
            }

            return (this.Numerator, this.Denominator);
        }

        /// <summary>
        /// Sum of two Fractions, left and right
        /// </summary>
        /// <param name="left">
        /// First Fraction
        /// </param>
        /// <param name="right">
        /// Second Fraction
        /// </param>
        /// <returns>
        /// New Fraction (left + right)
        /// </returns>
        public static Fraction operator +(Fraction left, Fraction right)
        {
            // The least common multiple is the smallest shared denominator. For 1/4 + 1/6, GCD is
            // 2 and LCM is 4/2*6 = 12, and the numerator is 12/4*1 + 12/6*1 = 5, giving 5/12. The
            // long constructor then reduces the sum and throws ArithmeticException if it leaves
            // the int range.
            uint commonQuantum = checked(GetLCM((uint)Math.Abs(left.Denominator), (uint)Math.Abs(right.Denominator)));
            // checked turns an int overflow while scaling or adding the numerators into an
            // OverflowException.
            return new Fraction(
                checked((int)(commonQuantum / left.Denominator) * left.Numerator + (int)(commonQuantum / right.Denominator) * right.Numerator),
                commonQuantum);
        }

        /// <summary>
        /// Difference of two Fractions, left and right
        /// </summary>
        /// <param name="left">
        /// First Fraction
        /// </param>
        /// <param name="right">
        /// Second Fraction
        /// </param>
        /// <returns>
        /// New Fraction (left - right)
        /// </returns>
        public static Fraction operator -(Fraction left, Fraction right)
        {
            // Uses the same scheme as addition but subtracts the scaled numerators: 1/4 - 1/6
            // gives 3 - 2 = 1 over 12, so 1/12.
            uint commonQuantum = checked(GetLCM((uint)Math.Abs(left.Denominator), (uint)Math.Abs(right.Denominator)));
            return new Fraction(
                checked((int)(commonQuantum / left.Denominator) * left.Numerator - (int)(commonQuantum / right.Denominator) * right.Numerator),
                commonQuantum);
        }

        /// <summary>
        /// Product of two Fractions, left and right
        /// </summary>
        /// <param name="left">
        /// First Fraction
        /// </param>
        /// <param name="right">
        /// Second Fraction
        /// </param>
        /// <returns>
        /// New Fraction (left * right)
        /// </returns>
        public static Fraction operator *(Fraction left, Fraction right)
        {
            // The long products cannot overflow for int inputs, so no cross-reduction is needed
            // first: 2/3 * 3/4 becomes 6/12, which the long constructor reduces to 1/2.
            return checked(
                new Fraction(
                    (long)left.Numerator * (long)right.Numerator,
                    (long)left.Denominator * (long)right.Denominator));
        }

        /// <summary>
        /// Quotient of two Fractions, left and right
        /// </summary>
        /// <param name="left">
        /// First Fraction
        /// </param>
        /// <param name="right">
        /// Second Fraction
        /// </param>
        /// <returns>
        /// New Fraction (left / right)
        /// </returns>
        public static Fraction operator /(Fraction left, Fraction right)
        {
            // Multiplies by the reciprocal, so dividing by a zero fraction gives denominator 0 and
            // DivideByZeroException. A negative divisor gives a negative denominator that the
            // constructor moves to the numerator: (1/2) / (-1/3) is 3/-2, stored as -3/2.
            return checked(
                new Fraction(
                    (long)left.Numerator * (long)right.Denominator,
                    (long)left.Denominator * (long)right.Numerator));
        }

        public override string ToString()
        {
            // Formats the stored parts, so whole numbers still show a denominator, as in 5/1.
            return string.Format("{0}/{1}", this.Numerator, this.Denominator);
        }

        public override bool Equals(object obj)
        {
            // obj as Fraction yields null for any other type, and the typed Equals treats null as
            // unequal.
            return this.Equals(obj as Fraction);
        }

        public bool Equals(Fraction other)
        {
            // Comparing parts gives value equality because constructors store the reduced form, so
            // new Fraction(2, 4) equals new Fraction(1, 2).
            return other != null
                   && this.Numerator == other.Numerator
                   && this.Denominator == other.Denominator;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines both parts, so fractions that Equals treats as equal also get equal
                // hashes.
                var hashCode = -1534900553;
                hashCode = (hashCode * -1521134295) + this.Numerator.GetHashCode();
                hashCode = (hashCode * -1521134295) + this.Denominator.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Converts Fraction-object to decimal
        /// </summary>
        public static explicit operator decimal(Fraction f)
        {
            // A null fraction converts to 0 rather than throwing.
            return f != null ? ((decimal)f.Numerator) / f.Denominator : decimal.Zero;
        }

        /// <summary>
        /// Converts Fraction object to double
        /// </summary>
        public static explicit operator double(Fraction f)
        {
            return f != null ? ((double)f.Numerator) / f.Denominator : 0d;
        }

        /// <summary>
        /// Converts decimal to Fraction
        /// </summary>
        public static implicit operator Fraction(decimal d)
        {
            // Goes through ToFraction with its default accuracy, so the decimal is converted to
            // double and matched within a relative error of 1e-13.
            return new Fraction(d);
        }

        /// <summary>
        /// Converts double to Fraction
        /// </summary>
        public static implicit operator Fraction(double d)
        {
            // Approximates within ToFraction's default relative error of 0.0001, so 0.333333
            // becomes 1/3.
            return new Fraction(d);
        }

  #region ###################################################

        public static bool operator ==(Fraction fraction1, Fraction fraction2)
        {
            // EqualityComparer.Default checks for null before calling Equals, so two nulls are
            // equal and null against a fraction is not.
            return EqualityComparer<Fraction>.Default.Equals(fraction1, fraction2);
        }

        public static bool operator !=(Fraction fraction1, Fraction fraction2)
        {
            return !(fraction1 == fraction2);
        }

        public static bool operator <(Fraction fraction1, Fraction fraction2)
        {
            // Relies on the positive denominator, which makes the sign of the difference's
            // numerator the sign of the difference: 1/3 < 1/2 because 1/2 - 1/3 = 1/6. Equal
            // values give numerator 0, so both < and > are false.
            return (fraction2 - fraction1).Numerator > 0;
        }

        public static bool operator >(Fraction fraction1, Fraction fraction2)
        {
            return (fraction2 - fraction1).Numerator < 0;
        }

  #endregion

  #region INTERNAL
  #region ###################################################

        /// <summary>
        /// Gets the greatest common divisor of the two integers
        /// </summary>
        internal static uint GetGCD(uint a, uint b)
        {
            // Reduces the larger value modulo the smaller until one reaches 0: 4 and 6 become 4
            // and 2, then 0 and 2.
            while (a != 0 && b != 0)
            {
                if (a > b)
                {
                    a %= b;
                }
                else
                {
                    b %= a;
                }
            }

            // One of a and b is 0 here, so OR returns the other; GCD(0, 0) is 0.
            return a | b;
        }

        /// <summary>
        /// Gets the least common multiple of the two integers
        /// </summary>
        internal static uint GetLCM(uint a, uint b)
        {
            // Dividing before multiplying keeps the intermediate small, as in 4/2*6 = 12. checked
            // makes a result above uint.MaxValue throw OverflowException. Two zero arguments make
            // GetGCD return 0, so the division throws DivideByZeroException.
            return checked(a / GetGCD(a, b) * b);
        }
  #endregion

        #endregion

  #region ###########INTERFACES

        TypeCode IConvertible.GetTypeCode()
        {
            return TypeCode.Decimal;
        }

        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            throw new InvalidCastException(@"Ein Bruch kann nicht in den Typ 'Boolean' umgewandelt werden.");
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            throw new InvalidCastException(@"Ein Bruch kann nicht in den Typ 'Char' umgewandelt werden.");
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            throw new InvalidCastException(@"Ein Bruch kann nicht in den Typ 'SByte' umgewandelt werden.");
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            throw new InvalidCastException(@"Ein Bruch kann nicht in den Typ 'Byte' umgewandelt werden.");
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            throw new InvalidCastException(@"Ein Bruch kann nicht in den Typ 'Int16' umgewandelt werden.");
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            throw new InvalidCastException(@"Ein Bruch kann nicht in den Typ 'UInt16' umgewandelt werden.");
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            throw new InvalidCastException(@"Ein Bruch kann nicht in den Typ 'Int32' umgewandelt werden.");
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            throw new InvalidCastException(@"Ein Bruch kann nicht in den Typ 'UInt32' umgewandelt werden.");
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            throw new InvalidCastException(@"Ein Bruch kann nicht in den Typ 'Int64' umgewandelt werden.");
        }

        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            throw new InvalidCastException(@"Ein Bruch kann nicht in den Typ 'UInt64' umgewandelt werden.");
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            // Narrows through double, so precision beyond float is dropped.
            return (float)(double)this;
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            return (double)this;
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            return (decimal)this;
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            throw new InvalidCastException(@"Ein Bruch kann nicht in den Typ 'DateTime' umgewandelt werden.");
        }

        string IConvertible.ToString(IFormatProvider provider)
        {
            return this.ToString();
        }

        /// <summary>
        /// Returns a value only for decimal, double and string; every other target type throws
        /// InvalidCastException.
        /// </summary>
        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            if (conversionType == typeof(decimal))
            {
                return (decimal)this;
            }

            if (conversionType == typeof(double))
            {
                return (double)this;
            }

            if (conversionType == typeof(string))
            {
                return this.ToString();
            }

            throw new InvalidCastException(@"Ein Bruch kann nicht in den Typ '" + conversionType.Name + @"' umgewandelt werden.");
        }
    }
  #endregion
}
