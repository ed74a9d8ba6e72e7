/*
 * Formats a DateTime as a short time when it falls on today and as a short date otherwise,
 * optionally preceded by the prefix "um " or "am ".
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Presentation.Converter
{
    class RelativeDateConverter : MarkupExtension, IValueConverter
    {
        public bool ShowPrefix { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime date;
            // Only a DateTime is accepted; null or any other type throws
            // ArgumentOutOfRangeException.
            if (value is DateTime)
                date = (DateTime)value;
            else
                throw new ArgumentOutOfRangeException("value");

            // Comparing the Date parts ignores the time of day, so 00:05 and 23:55 today both
            // count as today.
            if (date.Date == DateTime.Today)
            {
                // string.Format without a provider uses the current culture for the "t" and "d"
                // patterns, not the culture argument.
                return string.Format("{0}{1:t}", ShowPrefix ? "um " : string.Empty, date);
            }
            else
            {
                return string.Format("{0}{1:d}", ShowPrefix ? "am " : string.Empty, date);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
