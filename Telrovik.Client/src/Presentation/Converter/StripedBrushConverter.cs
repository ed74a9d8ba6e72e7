/*
 * Turns a colour into a brush of diagonal stripes for WPF bindings: Convert accepts a
 * System.Drawing or a WPF colour, and GetStripedBrush pairs it with a lighter or darker second
 * colour. Because ProvideValue returns the instance, the converter can be created inline in XAML
 * with its Thickness set there.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation.Converter
{
		internal class StripedBrushConverter : MarkupExtension, IValueConverter
		{
				public double Thickness { get; set; } = 3;

				public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
				{
						// System.Drawing colours are copied channel by channel into a WPF colour
						// so that both kinds reach the same branch below.
						if (value is System.Drawing.Color)
						{
								var col = (System.Drawing.Color)value;
								value = System.Windows.Media.Color.FromArgb(col.A, col.R, col.G, col.B);
						}

						if (value is System.Windows.Media.Color)
						{
								var col = (System.Windows.Media.Color)value;
								return GetStripedBrush(col, Thickness);
						}

						// Values that are not colours pass through unchanged.
						return value;
				}

				public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
				{
						throw new NotImplementedException();
				}


				public override object ProvideValue(IServiceProvider serviceProvider)
				{
						return this;
				}

				/// <summary>
				/// The second colour moves the first one halfway toward light or dark, so the
				/// stripes stay visible whatever the input colour is.
				/// </summary>
				public static Brush GetStripedBrush(Color color, double thickness)
				{
						Color secondColor;

						if (DarkLightConverter.IsDark(color))
						{
								secondColor = BrushBrightnessConverter.Lighten(color, 0.5);
						}
						else
						{
								secondColor = BrushBrightnessConverter.Darken(color, 0.5);
						}

						// Each pair of stops sharing offset 0.5 gives a hard edge rather than a
						// blend. With thickness 3 and absolute mapping, one period runs from (0,0)
						// to (3,3). Each colour fills half of that diagonal, and Repeat tiles the
						// period across the whole area.
						return new LinearGradientBrush()
						{
								EndPoint = new Point(thickness, thickness),
								GradientStops = new GradientStopCollection()
								{
												// First color
												new GradientStop(color, 0),
												new GradientStop(color, 0.5),

												// Second color
												new GradientStop(secondColor, 0.5),
												new GradientStop(secondColor, 1),

								},
								MappingMode = BrushMappingMode.Absolute,
								SpreadMethod = GradientSpreadMethod.Repeat,
								StartPoint = new Point(0, 0)
						};
				}
		}
}
