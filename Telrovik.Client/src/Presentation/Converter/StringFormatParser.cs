using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Telrovik.Client.Presentation.Converter
{
    /// <summary>
    /// Reads text back that was formatted with a format string such as "N2", "P0", "C" or
    /// "{0:F2}h": the literal text around the value and group separators are removed, a percent
    /// value is divided by 100.
    /// </summary>
    internal static class StringFormatParser
    {
        public static bool TryParse(string text, string format, out object value, Type targetType, bool emptyIsNull)
        {
            value = null;
            Type type = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (string.IsNullOrWhiteSpace(text))
                return emptyIsNull && (!targetType.IsValueType || Nullable.GetUnderlyingType(targetType) != null);

            string specifier = format ?? string.Empty;
            Match composite = Regex.Match(specifier, @"^(?<prefix>[^{]*)\{0(?::(?<specifier>[^}]*))?\}(?<suffix>.*)$");
            if (composite.Success)
            {
                specifier = composite.Groups["specifier"].Value;
                text = text.Trim();
                string prefix = composite.Groups["prefix"].Value, suffix = composite.Groups["suffix"].Value;
                if (prefix.Length > 0 && text.StartsWith(prefix))
                    text = text.Substring(prefix.Length);
                if (suffix.Length > 0 && text.EndsWith(suffix))
                    text = text.Substring(0, text.Length - suffix.Length);
            }

            NumberFormatInfo numberFormat = CultureInfo.CurrentCulture.NumberFormat;
            bool percent = specifier.StartsWith("P", StringComparison.OrdinalIgnoreCase) || text.TrimEnd().EndsWith(numberFormat.PercentSymbol);
            text = text.Replace(numberFormat.PercentSymbol, string.Empty).Replace(numberFormat.CurrencySymbol, string.Empty).Trim();

            if (type == typeof(DateTime))
            {
                bool ok = DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date);
                value = date;
                return ok;
            }
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal number))
            {
                if (type != typeof(string))
                    return false;
                value = text;
                return true;
            }
            if (percent)
                number /= 100;
            value = type == typeof(string) ? text : number;
            return true;
        }
    }

    /// <summary>
    /// Tells dark from light colours by their perceived brightness.
    /// </summary>
    internal static class DarkLightConverter
    {
        /// <summary>
        /// True when the colour's luminance is below the middle, e.g. navy or black.
        /// </summary>
        public static bool IsDark(System.Windows.Media.Color color) =>
            0.299 * color.R + 0.587 * color.G + 0.114 * color.B < 128;
    }
}
