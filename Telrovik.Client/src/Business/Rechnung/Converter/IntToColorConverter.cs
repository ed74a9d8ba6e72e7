using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Telrovik.Client.Business.Rechnung.Converter
{
  /// <summary>
  /// Turns a colour stored as an ARGB integer into a brush; other values give null.
  /// </summary>
  internal class IntToColorConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (!(value is int argb))
        return null;

      var color = System.Drawing.Color.FromArgb(argb);
      return new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
