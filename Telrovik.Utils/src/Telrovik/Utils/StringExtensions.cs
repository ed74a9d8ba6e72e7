using System.Text.RegularExpressions;

namespace Telrovik.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// Replaces every occurrence of oldValue regardless of case; the new value is taken literally.
        /// </summary>
        public static string ReplaceIgnoreCase(this string text, string oldValue, string newValue)
        {
            if (text == null)
                return null;
            return Regex.Replace(text, Regex.Escape(oldValue), _ => newValue ?? string.Empty, RegexOptions.IgnoreCase);
        }
    }
}
