#nullable disable

using System;
using System.Globalization;
using System.Windows.Data;
using Telrovik.Client.Presentation.Converter;

namespace Telrovik.Client.Business.Controlling
{
	/// <summary>
	/// Formats an amount as currency; the second bound value (or the parameter of a single
	/// binding) shows it in thousands (T€).
	/// </summary>
	internal class CurrencyConverter : IMultiValueConverter, IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Format(value as decimal?, parameter is true, culture);

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var isThousand = values.Length > 1 && values[1] is bool thousand && thousand;
			return Format(values[0] as decimal?, isThousand, culture);
		}

		/// <summary>
		/// Example: 12345.6 gives "12.345,60 €", in thousands "12,3 T€"; no value gives an empty text.
		/// </summary>
		public static string Format(decimal? value, bool isThousand, CultureInfo culture)
		{
			if (value == null)
				return string.Empty;
			return isThousand
				? string.Format(culture, "{0:N1} T€", value.Value / 1000m)
				: value.Value.ToString("C2", culture);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
	}

	/// <summary>
	/// Formats the delta of two amounts as currency; after from, to and the delta type an optional
	/// bool shows it in thousands.
	/// </summary>
	internal class CurrencyDeltaConverter : DeltaConverter
	{
		protected override object ConvertToValue(decimal? result, object[] otherValues, Type targetType, object parameter, CultureInfo culture)
		{
			var isThousand = otherValues.Length > 0 && otherValues[0] is bool thousand && thousand;
			return CurrencyConverter.Format(result, isThousand, culture);
		}
	}
}
