/*
 * Shortens multiline text to its first non-blank line plus "..." to show that the text is cut.
 * Single-line strings and non-string values are returned unchanged.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Presentation.Converter
{
    class MultiLineToFirstLineConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var s = value as string;
            if (s == null) {
				return value;
			}

            // Splitting on lone CR and LF as well catches line breaks of any style; the blank
            // entries this can create are skipped below.
            var lines = s.Split(new[] { Environment.NewLine, "\r", "\n" }, StringSplitOptions.None);

			if (lines.Length > 1) {
				// For "\nAbc\nDef" the empty first line is skipped and "Abc..." is returned.
				// "Abc\n" also yields "Abc..." because the trailing break makes two lines.
				var firstNotEmptyLine = lines.FirstOrDefault(line => !String.IsNullOrWhiteSpace(line));
                if (firstNotEmptyLine == null) {
                    // Text made only of line breaks and whitespace collapses to an empty string.
                    return string.Empty;
                }

                return firstNotEmptyLine + "...";
            }

			return value;		
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

}
