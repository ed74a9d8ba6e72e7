/*
 * Formats a task timestamp for XAML as upper-case text: "Heute" with the time for today, otherwise
 * the long date and short time, each followed by "Uhr". Formatting and upper-casing use the
 * thread's current culture, not the culture argument.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Presentation.List.Preview.AttachmentConverter {
    internal class TaskDateStringConverter : MarkupExtension, IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            DateTime timestamp;
            // Anything that is not a DateTime, including null, converts to null.
            if (value is DateTime) {
                timestamp = (DateTime)value;
            }
            else {
                return null;
            }

            return GetDateTimeString(timestamp).ToUpper();
        }

        private static string GetDateTimeString(DateTime dateTime) {
            // Example: today at 14:30 under a German culture becomes "HEUTE, 14:30 UHR".
            if (dateTime.Date == DateTime.Today) {
                return $"Heute, {dateTime:t} Uhr";
            }

            return $"{dateTime.ToLongDateString()}, {dateTime.ToShortTimeString()} Uhr";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returning itself lets XAML use the converter inline as a markup extension.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }
    }
}
