/*
 * Formats a print page size as a millimetre string for WPF data binding, converting one way only;
 * as a markup extension it returns itself, so XAML can use it inline.
 */
using System.Printing;
using System.Windows.Data;
using System;
using System.Windows.Markup;

namespace Telrovik.Client.Presentation.Print
{
    internal class PageMediaSizeConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is PageMediaSize size)
            {
                // Both dimensions must be present; each is divided by 3.781 units per millimetre
                // and rounded, e.g. 793.7 / 3.781 ≈ 209.9 → "210 mm".
                if ((size.Width != null) && (size.Height != null))
                    return string.Format("{0} mm x {1} mm", Math.Round(size.Width.Value / 3.781), Math.Round(size.Height.Value / 3.781));
            }
            // Non-PageMediaSize values and sizes missing either dimension yield an empty string.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
