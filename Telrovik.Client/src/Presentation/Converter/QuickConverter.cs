/*
 * Wraps the QuickConverter library so an expression string can be used directly as a XAML
 * converter. The constructor compiles the expression once and both directions delegate to the
 * result. Any null result, whether from a failed design-time compile or from the expression
 * itself, is replaced by the target type's default value.
 */
using QuickConverter;
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Presentation.Converter
{
    class QuickConverter : MarkupExtension, IValueConverter
    {
        private readonly IValueConverter converter;

        public QuickConverter(string convert)
        {
            try {
                this.converter = new global::QuickConverter.QuickConverter(convert).Get();
            }
            catch {
                // In the XAML designer a failing expression is swallowed so the designer can still
                // render, which leaves converter null; at run time the exception is rethrown.
                if (!DesignerProperties.GetIsInDesignMode(new DependencyObject())) {
                    throw;
                }
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For an int target a null result becomes 0, and for a reference type it stays null.
            return converter?.Convert(value, targetType, parameter, culture) ?? GetDefault(targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return converter?.ConvertBack(value, targetType, parameter, culture) ?? GetDefault(targetType);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        static private object GetDefault(Type type)
        {
            // Activator.CreateInstance on a value type gives its zero-initialised value, such as
            // false or 0.
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
