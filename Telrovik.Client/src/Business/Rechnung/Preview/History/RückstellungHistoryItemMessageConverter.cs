/*
 * WPF converter that phrases a deferral history item as a German sentence, covering deferrals that
 * were set, lifted or expired; it serves as its own XAML markup extension.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Business.Rechnung.Preview.History
{
    internal class RückstellungHistoryItemMessageConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var historyItem = (RückstellungHistoryItemViewModel)value;
            if (historyItem == null)
            {
                return null;
            }

            // A lifting without a person is reported as expiry.
            if (historyItem.IsAufhebung)
            {
                if (historyItem.Person == null)
                {
                    return "Die Rückstellung ist abgelaufen";
                }

                return string.Format("{0} hat die Rückstellung aufgehoben",
                        historyItem.Person);
            }

            // Until is formatted with the month-day pattern; without it the null argument renders
            // empty, giving "X hat die Rechnung zurückgestellt".
            return string.Format("{0} hat die Rechnung{1} zurückgestellt",
                    historyItem.Person,
                    historyItem.Until.HasValue ? string.Format(" bis {0:m}", historyItem.Until) : null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
