/*
 * Chains two converters for one-way bindings. The bound value first goes through a shared
 * IntToColorConverter that is asked for a Brush. That result then goes through this instance's
 * BrushBrightnessConverter, whose factor is exposed as BrightnessFactor.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Telrovik.Client.Presentation.Converter;

namespace Telrovik.Client.Business.Rechnung.Converter
{
  internal class IntToColorBrightnessConverter : IValueConverter
  {
    /// <summary>
    /// Each instance has its own converter, so setting BrightnessFactor on one converter does not
    /// affect the others.
    /// </summary>
    private readonly BrushBrightnessConverter brightnessConverter = new BrushBrightnessConverter();
    /// <summary>
    /// Static, so one IntToColorConverter serves every IntToColorBrightnessConverter.
    /// </summary>
    private static readonly IntToColorConverter colorConverter = new IntToColorConverter();

    public float BrightnessFactor
    {
      get
      {
        return this.brightnessConverter.BrightnessFactor;
      }
      set
      {
        this.brightnessConverter.BrightnessFactor = value;
      }
    }

    public object Convert(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      return this.brightnessConverter.Convert(IntToColorBrightnessConverter.colorConverter.Convert(value, typeof (Brush), parameter, culture), typeof (Brush), parameter, culture);
    }

    public object ConvertBack(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
