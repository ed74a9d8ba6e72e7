/*
 * Builds a short last-modified text for any IPreviewDto: the modification time in the culture's
 * general date/time pattern, followed by "von" and the modifier.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.Client.Presentation.Converter
{
    public class LastChangeConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(value is IPreviewDto valueDto)
            {
                // Both parts must be present. A blank modifier or the DateTime.MinValue default
                // yields an empty string, as does any value that is not an IPreviewDto.
                if (!string.IsNullOrWhiteSpace(valueDto.ModifiedBy?.ToString()) && valueDto.ModifiedAt != DateTime.MinValue)
                {
                    // No provider is passed, so the current culture formats the date rather than
                    // the binding's culture argument.
                    return string.Format("{0:g} von {1}", valueDto.ModifiedAt, valueDto.ModifiedBy);
                }
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
