using System;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    /// <summary>
    /// Helpers to normalise and syntactically validate IBANs before they are stored or compared.
    /// </summary>
    internal static class IbanExtensions
    {
        /// <summary>
        /// Entfernt Bindestriche und Leerzeichen aus einer IBAN.
        /// </summary>
        /// <param name="iban">IBAN, die bereinigt werden soll.</param>
        public static string CleanupIban(this string iban)
        {
            // Throws on null; no other characters are removed and the case is kept.
            return iban.Replace(" ", "").Replace("-", "");
        }

        /// <summary>
        /// Prüft eine IBAN auf syntaktische Korrektheit.
        /// </summary>
        /// <param name="iban">Zu überprüfende IBAN.</param>
        /// <exception cref="ArgumentException">Die IBAN ist zu kurz.</exception>
        /// <remarks>
        /// In einer IBAN muss das erste und zweite Zeichen ein Ländercode und das dritte und das vierte Zeichen eine Prüfsumme sein.
        /// Die Länge und die Struktur hängt anschließend von dem Ländercode ab, vgl. auch http://de.wikipedia.org/wiki/Internationale_Bankkontonummer.
        /// </remarks>
        public static bool CheckIban(this string iban)
        {
            // At least five characters are required so that the four leading characters can be
            // moved and something remains after them.
            if (iban.Length < 5)
                throw new ArgumentException("Die IBAN ist zu kurz.", nameof(iban));

            // The country code and check digits are moved to the end as the IBAN check digit
            // scheme requires; lowercasing lets the range checks below accept either case.
            string ibanNew = iban.Substring(4).ToLower() + iban.Substring(0, 4).ToLower();
            int remainder = 0;

            foreach (char c in ibanNew)
            {
                // Letters map to 10..35 ('a' = 10, 'z' = 35), digits to 0..9; any other character,
                // including spaces or hyphens left from an uncleaned IBAN, throws.
                int charValue = c >= 'a' && c <= 'z'
                    ? c + 10 - 97
                    : c >= '0' && c <= '9'
                        ? c - 48
                        : throw new ArgumentOutOfRangeException(nameof(iban), "Die IBAN enthält ungültige Zeichen.");

                // Two-digit values shift the running number by two decimal places and single
                // digits by one, matching their written length.
                int shift = charValue >= 10 ? 100 : 10;

                // Taking the remainder after each step keeps remainder below 97, so the long number
                // never has to be built and cannot overflow. For example remainder = 5 and a 'b' (11)
                // gives (5 * 100 + 11) % 97 = 26.
                remainder = (remainder * shift + charValue) % 97;
            }

            // A valid IBAN leaves remainder 1 modulo 97.
            return remainder == 1;
        }
    }
}
