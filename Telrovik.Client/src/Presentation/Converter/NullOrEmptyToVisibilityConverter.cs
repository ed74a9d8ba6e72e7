using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Telrovik.Client.Presentation.Converter
{
    /// <summary>
    /// Collapses the element when the value is null or its text empty and shows it otherwise; the
    /// converter parameter true turns this round.
    /// </summary>
    public class NullOrEmptyToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool inverted = bool.TryParse(parameter?.ToString(), out bool invert) && invert;
            return string.IsNullOrEmpty(value?.ToString()) != inverted ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
