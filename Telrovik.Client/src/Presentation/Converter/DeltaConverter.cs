/*
 * Base for multi-bindings that compare a "from" decimal with a "to" decimal, where the third
 * binding picks an absolute difference, an average or, otherwise, a relative change in percent.
 * Absolute and average results are passed to the subclass's ConvertToValue together with any
 * bindings beyond the third, and get a leading plus when positive. The percentage case is
 * formatted here directly.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Presentation.Converter
{
	abstract class DeltaConverter : MarkupExtension, IMultiValueConverter
	{
		public bool NullWhenOneSideNull { get; set; }

		public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
		{
			var fromValue = value[0] as decimal?;
			var toValue = value[1] as decimal?;
			// The third binding must hold a Common.DeltaType; anything else fails the cast, and
			// fewer than three values throw.
			var type = (Common.DeltaType)value[2];

			if (NullWhenOneSideNull && (!fromValue.HasValue || !toValue.HasValue)) {
				return null;
			}

			if (type == Common.DeltaType.Absolute) {
				// A missing side counts as zero, so from 10 to null gives -10.
				return CalculateDelta((a, b) => (b ?? 0) - (a ?? 0));
			}
			else if (type == Common.DeltaType.Average) {
				// Ignores the lambda arguments and averages the captured values, again treating
				// null as zero.
				return CalculateDelta((a, b) => ((toValue ?? 0) + (fromValue ?? 0)) / 2);
			}

			if (fromValue == null && toValue == null) {
				return null;
			}

			if (fromValue != null && fromValue.Value != decimal.Zero) {
				var delta = (toValue ?? 0) - fromValue;
				// From 200 to 250 gives 50 / 200 = 0.25, which p2 shows as 25.00 percent with a
				// leading plus. Negative changes get their minus from the format itself.
				decimal? percentage = delta / fromValue;
				return $"{GetSign(percentage)}{percentage:p2}";
			}
			if (toValue != null && toValue.Value != decimal.Zero) {
				// A change from zero or null to a non-zero value has no finite ratio, so only its
				// direction is shown.
				return $"{(toValue > 0 ? "+" : "-")}∞";
			}

			return $"{0:p2}";


			string CalculateDelta(Func<decimal?, decimal?, decimal?> calculator)
			{
				// When both sides are null the result stays null, and ConvertToValue receives
				// null.
				decimal? result = fromValue != null || toValue != null
					? calculator(fromValue, toValue)
					: null;

				var sign = GetSign(result);

				// Bindings after the first three are handed on as extra inputs to ConvertToValue.
				object[] values = new object[value.Length - 3];
				Array.Copy(value, 3, values, 0, value.Length - 3);
				var convertedValue = ConvertToValue(result, values, targetType, parameter, culture);

				return sign + convertedValue;
			}
		}

		private static string GetSign(decimal? val)
		{
			return val > 0
				? "+"
				: string.Empty;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}

		protected abstract object ConvertToValue(decimal? result, object[] otherValues, Type targetType, object parameter, CultureInfo culture);
	}
}
