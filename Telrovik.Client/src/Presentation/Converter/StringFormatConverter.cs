/*
 * Formats a bound value with the converter parameter, which is either a full composite format or a
 * bare format specifier. Edited text is parsed back through StringFormatParser.
 */
using System;
using System.Windows.Data;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation.Converter
{
    public class StringFormatConverter : System.Windows.Markup.MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var stringParameter = parameter as string;
            // A parameter starting with "{" is a composite format such as "{0:N2} kg"; a null
            // value then yields null instead of a half-filled string.
            if (stringParameter != null && stringParameter.StartsWith("{"))
            {
                return value == null ? null : string.Format(stringParameter, value);
            }
            else
            {
                // A bare specifier is wrapped, so "N2" turns 3.14159 into "3.14" in the current
                // culture; a null value becomes an empty string.
                return string.Format("{0:" + parameter + "}", value);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object convBackValue;
            if (StringFormatParser.TryParse(value?.ToString(), parameter?.ToString(), out convBackValue, targetType, true))
            {
                return convBackValue == null
                           ? null
                           : System.Convert.ChangeType(convBackValue, (Nullable.GetUnderlyingType(targetType) ?? targetType));
            }
            // When parsing fails, the input is returned unchanged for the binding to handle.
            return value;
        }
    }
}
