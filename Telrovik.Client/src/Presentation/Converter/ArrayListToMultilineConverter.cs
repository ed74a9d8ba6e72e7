/*
 * Converts between an ArrayList and one string with an entry per line, for two-way binding of a
 * list to a multiline text field. Convert joins the entries and ConvertBack splits on
 * Environment.NewLine, so a round trip keeps the entries as long as none of them contains a
 * newline.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Presentation.Converter
{
    public class ArrayListToMultilineConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var arrayList = value as ArrayList;
            if (arrayList != null)
            {
                // string.Join calls ToString on each element, so the items "a" and "b" become "a",
                // a newline, then "b".
                return string.Join(Environment.NewLine, arrayList.ToArray());
            }

            return null;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            var str = value as string;
            if (string.IsNullOrEmpty(str))
                return new ArrayList();

            // StringSplitOptions.None keeps blank lines as empty-string entries, so "a", two
            // newlines, then "b" becomes three items.
            return new ArrayList(str.Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToList());
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
