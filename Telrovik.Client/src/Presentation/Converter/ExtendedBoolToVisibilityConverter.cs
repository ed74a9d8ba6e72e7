using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Presentation.Converter
{
    /// <summary>
    /// Replacement for BooleanToVisibilityConverter that will proactively hide content, but with
    /// more flexible inversions.
    /// The visibility used for false can be overridden by passing a Visibility as converter parameter.
    /// </summary>
    public class ExtendedBoolToVisibilityConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Defaults match the stock converter: true shows, false collapses; either can be set in
        /// XAML.
        /// </summary>
        public ExtendedBoolToVisibilityConverter()
        {
            TrueValue = Visibility.Visible;
            FalseValue = Visibility.Collapsed;
        }
        public System.Windows.Visibility TrueValue { get; set; }
        public System.Windows.Visibility FalseValue { get; set; }

        /// <summary>
        /// Returning itself lets the converter be created inline in a binding without a resource
        /// entry.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A Visibility passed as parameter overrides FalseValue for this one binding only.
            bool hasFalseValue = parameter is System.Windows.Visibility;

            // Handle bool:
            if (value is bool && targetType == typeof(System.Windows.Visibility))
            {
                if ((bool)value)
                {
                    return TrueValue;
                }
                else
                {
                    if (hasFalseValue)
                        return parameter; // Return hidden or visible irrespective of false value:
                    else
                        return FalseValue;
                }
            }
            else
            {
                //Handle hide/show:
                if (value != null)
                {
                    // Any non-null value that is not a bool bound to Visibility counts as "true",
                    // so a bool bound to another target type is treated as non-null and shows.
                    return TrueValue;
                }
                else
                {
                    if (hasFalseValue)
                        return parameter; // Return hidden or visible irrespective of false value:
                    else
                        return FalseValue;
                }
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Visibility to bool is supported; Hidden and Collapsed both map back to false.
            if (!(value is System.Windows.Visibility) || !(targetType == typeof(bool)))
                throw new ArgumentException("Invalid argument/return type. Expected argument: Visibility and return type: bool");

            if ((System.Windows.Visibility)value == Visibility.Visible)
                return true;
            else
                return false;
        }
    }
}
