/*
 * Turns whether a bound value is empty into a bool, a Visibility or a fallback value for bindings.
 * Convert first decides emptiness, then picks the output by the target type. Collections are empty
 * when they yield no first element; anything else is empty when its string form is null or empty.
 * ConvertBack is unsupported.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Presentation.Converter
{
    internal class IsEmpty: MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isEmpty = false;
            System.Collections.IEnumerable stringValue = value as System.Collections.IEnumerable;

            // Strings are excluded from the collection path so they are checked as text. A
            // non-collection such as the number 0 becomes "0" and counts as non-empty.
            if (value is string == false && stringValue != null)
                isEmpty = IsValueEmpty(stringValue);
            else
                isEmpty = IsValueEmpty(value == null ? null : value.ToString());

            if (targetType == typeof(bool) || targetType == typeof(object))
            {
                // With no parameter an empty value gives true. A parameter of "false" inverts
                // this, so empty gives false. Text that isn't a bool makes bool.Parse throw.
                var falseIsEmpty = parameter == null ? true : bool.Parse(parameter.ToString());
                return isEmpty ? falseIsEmpty : !falseIsEmpty;
            }

            if (targetType == typeof(Visibility))
            {
                // String parameters map case-insensitively; any text other than "collapsed" or
                // "hidden" means Visible.
                if (parameter is string)
                {
                    switch (parameter.ToString().ToLower())
                    {
                        case "collapsed": parameter = Visibility.Collapsed;
                            break;
                        case "hidden": parameter = Visibility.Hidden;
                            break;
                        default: parameter = Visibility.Visible;
                            break;
                    }
                }
                Visibility falseValue = parameter == null ? Visibility.Visible : (Visibility)parameter;
                // The parameter is the visibility for an empty value, and a non-empty value gets
                // the opposite. With "collapsed", empty gives Collapsed and non-empty gives
                // Visible; with no parameter, empty gives Visible and non-empty gives Collapsed.
                return isEmpty ? falseValue : falseValue == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }

            // When the target type equals the parameter's runtime type, a non-empty value passes
            // through unchanged and an empty one is replaced by the parameter.
            if (targetType == parameter.GetType())
            {
                if (isEmpty == false)
                    return value;
                else
                    return parameter;
            }
            throw new InvalidOperationException("Type is not supported");
        }
        private bool IsValueEmpty(string value)
        {
            return string.IsNullOrEmpty(value == null ? null : value.ToString());
        }
        private bool IsValueEmpty(System.Collections.IEnumerable value)
        {
            if (value == null)
                return true;
            return !value.GetEnumerator().MoveNext();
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
