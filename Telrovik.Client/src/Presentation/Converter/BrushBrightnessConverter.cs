/*
 * Produces a lighter or darker copy of a SolidColorBrush. The sign of BrightnessFactor chooses the
 * direction and its magnitude sets the strength; any other value passes through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace Telrovik.Client.Presentation.Converter
{
	public class BrushBrightnessConverter : MarkupExtension, IValueConverter
	{
		/// <summary>
		/// Negative values darken and zero or positive values lighten. Magnitudes between 0 and 1
		/// keep every channel within the byte range.
		/// </summary>
		public float BrightnessFactor { get; set; }

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is SolidColorBrush solidColorBrush) {
				var brightnessFactor = BrightnessFactor;
				Color tempColor = brightnessFactor < 0
					? Darken(solidColorBrush.Color, Math.Abs(brightnessFactor))
					: Lighten(solidColorBrush.Color, brightnessFactor);

				return new SolidColorBrush(tempColor);
			}
			return value;
		}

		public static Color Darken(Color color, double factor)
		{
			// Scales each colour channel toward 0 and keeps alpha, so factor 0.5 turns R 200 into
			// 100. A factor above 1 gives a negative product, which Convert.ToByte rejects with
			// OverflowException.
			return new Color {
				A = color.A,
				R = System.Convert.ToByte(color.R * (1 - factor)),
				G = System.Convert.ToByte(color.G * (1 - factor)),
				B = System.Convert.ToByte(color.B * (1 - factor))
			};
		}

		public static Color Lighten(Color color, double factor)
		{
			// Moves each channel the given fraction of the way to 255: factor 0.5 turns R 100 into
			// 100 + 155 × 0.5 = 177.5, which Convert.ToByte rounds to 178.
			return new Color {
				A = color.A,
				R = System.Convert.ToByte((255 - color.R) * factor + color.R),
				G = System.Convert.ToByte((255 - color.G) * factor + color.G),
				B = System.Convert.ToByte((255 - color.B) * factor + color.B)
			};

		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
