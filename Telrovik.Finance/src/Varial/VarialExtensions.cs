/*
 * Formats country codes, ident numbers and text lengths for the import data.
 */
namespace Telrovik.Finance.Varial
{
    internal static class VarialExtensions
    {
        /// <summary>
        /// Maps "B" to "BE" and "D" to "DE"; other codes are uppercased, e.g. "at" to "AT", and
        /// null stays null.
        /// </summary>
        public static string ToVarialCountryCode(this string code)
        {
            switch (code)
            {
                case "B":
                    return "BE";
                case "D":
                    return "DE";
                default:
                    return code?.ToUpper();
            }
        }

        public static string AsPaddedIdentNr(this int identNr)
        {
            return AsPaddedIdentNr(identNr.ToString());
        }

        /// <summary>
        /// Pads to eight characters, e.g. 1234 to "00001234"; longer values stay unchanged.
        /// </summary>
        public static string AsPaddedIdentNr(this string identNr)
        {
            return identNr.PadLeft(8, '0');
        }

        public static string Truncate(this string inputString, int maxChars)
        {
            if (inputString == null)
            {
                return null;
            }

            // Keeps the ellipsis inside the limit: ten characters with maxChars 8 give five
            // characters plus "...".
            if (inputString.Length > maxChars)
            {
                return inputString.Substring(0, maxChars - "...".Length) + "...";
            }
            else
            {
                return inputString;
            }
        }
    }
}
