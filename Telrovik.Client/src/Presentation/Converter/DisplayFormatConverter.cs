/*
 * Formats one property of the bound object, named by the converter parameter, either with a
 * DisplayFormatAttribute's format or with a fallback format. An optional predicate chooses the
 * format for each value, and it receives the whole bound object rather than the property value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Windows.Data;

namespace Telrovik.Client.Presentation.Converter
{
    class DisplayFormatConverter : IValueConverter
    {
        private DisplayFormatAttribute displayFormatAttribute;
        private Predicate<object> formatCondition;
        private string defaultFormat;
        public DisplayFormatConverter(DisplayFormatAttribute displayFormatAttribute,
            Predicate<object> formatCondition, string defaultFormat)
        {
            this.displayFormatAttribute = displayFormatAttribute;
            this.formatCondition = formatCondition;
            this.defaultFormat = defaultFormat;
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Looks the property up by name through reflection; a null value, a null parameter or
            // an unknown property name throws before any formatting.
            var v = value.GetType().GetProperty(parameter.ToString()).GetValue(value);
            // A DataFormatString such as "{0:N2}" is used as is, while a bare specifier such as
            // "N2" is wrapped into "{0:N2}".
            var isFormatString = displayFormatAttribute.DataFormatString.StartsWith("{0:");
            if (formatCondition != null)
            {
                if (formatCondition(value))
                {
                    return string.Format(isFormatString ? 
                        displayFormatAttribute.DataFormatString :
                        "{0:" + displayFormatAttribute.DataFormatString + "}", v);
                }
                else if (isFormatString)
                {
                    // When the predicate rejects the object, a full format string yields null, but
                    // a bare specifier falls through to the default format.
                    return null;
                }
            }
            // Reached when there is no predicate, or after that fall-through.
            return string.Format("{0:" + defaultFormat + "}", v); 
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
