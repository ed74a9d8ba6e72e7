/*
 * Rounds a decimal to the current culture's currency precision, with midpoints away from zero: at
 * two digits, 2.345 gives 2.35.
 */
using System;
using System.Globalization;

namespace Telrovik.BusinessLogicLayer.Helpers
{
    internal static class DecimalExtensions
    {
        /// <summary>
        /// Read once when the class is first used, so a later change of CurrentCulture does not
        /// change the precision.
        /// </summary>
        private static readonly int currencyDecimals = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
        public static decimal AsRoundedCurrency(this decimal value)
        {
            return Math.Round(value, currencyDecimals, MidpointRounding.AwayFromZero);
        }
    }
}
