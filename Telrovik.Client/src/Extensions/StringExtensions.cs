namespace Telrovik.Client.Extensions
{
    internal static class StringExtensions
    {
        /// <summary>
        /// The text with its first letter in upper case, e.g. "die Kostenart" gives "Die Kostenart".
        /// </summary>
        public static string FirstLetterToUpper(this string text) =>
            string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1);

        /// <summary>
        /// True for no text or only white space.
        /// </summary>
        public static bool IsEmpty(this string text) => string.IsNullOrWhiteSpace(text);

        /// <summary>
        /// The text with the prefix in front, or null for no text.
        /// </summary>
        public static string Prefix(this string text, string prefix) =>
            string.IsNullOrEmpty(text) ? null : prefix + text;
    }
}
