/*
 * Formats the delta result as a capacity by passing it on to KapazitätValueConverter with a unit
 * and full-time hours taken from the extra bound values.
 */
#nullable disable

using Telrovik.Client.Presentation.Converter;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Telrovik.Client.Business.Controlling
{
	internal class KapazitätDeltaConverter : DeltaConverter
	{
		private static readonly IMultiValueConverter valueConverter = new KapazitätValueConverter();

		protected override object ConvertToValue(decimal? result, object[] otherValues, Type targetType, object parameter, CultureInfo culture)
		{
			var unit = (KapazitätUnit)otherValues[0];
			// The unit comes from the first extra value. Hours default to 1 when no second value
			// is given or it is not a decimal.
			var hours = otherValues.Length > 1 && otherValues[1] is decimal value ? value : 1m;
			return valueConverter.Convert(new object[] { result, hours, unit }, targetType, parameter, culture);
		}
	}
}
