/*
 * Decides whether a cost type entry is visible from three bound values: its description, a
 * show-details flag and a filter text. A missing, empty or non-string description always collapses
 * the entry. With details off, a non-empty filter must occur in the description, compared in lower
 * case. The class is its own markup extension, so XAML can use it inline, and it only converts one
 * way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Business.Base
{
    internal class KostenartDetailVisibilityConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var kostenartbeschreibung = values[0] is string ? values[0].ToString() : "";
            // A second binding value that is not a bool, for example while it is unset, counts
            // as false.
            var showDetails = values[1] is bool && (bool)values[1];
            var kostenartFilter = values[2] is string ? values[2].ToString() : "";

            if (string.IsNullOrEmpty(kostenartbeschreibung))
                return Visibility.Collapsed;
            
            if (!showDetails)
                if (!string.IsNullOrEmpty(kostenartFilter))
                    if (!kostenartbeschreibung.ToLower().Contains(kostenartFilter.ToLower()))
                        return Visibility.Collapsed;
            
            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
