using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Telrovik.Client.Business.Rechnung.Converter
{
  /// <summary>
  /// Turns a System.Drawing colour, such as the colour of a Prüfung, into a WPF brush; other values
  /// give null.
  /// </summary>
  internal class ColorToBrushConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (!(value is System.Drawing.Color color))
        return null;

      return new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
