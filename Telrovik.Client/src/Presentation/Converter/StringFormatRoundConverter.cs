/*
 * Rounds a decimal or double half away from zero before formatting it, taking the number of
 * decimals from the digits after the format letter. The constructor accepts either a composite
 * format containing "{0:" or a bare specifier, and stores a composite format in both cases.
 * Convert then rounds and formats in one step.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Presentation.Converter
{
	class StringFormatRoundConverter : MarkupExtension, IValueConverter
	{
		public StringFormatRoundConverter(string stringFormat)
		{
			this.stringFormat = stringFormat ?? throw new ArgumentNullException(nameof(stringFormat));

			if (stringFormat.Length > 1 && stringFormat.Contains("{0") && stringFormat.Contains("}")) {
				round = true;

				// Skips past "{0:" so that start points at the format letter; "{0:N2} kg" gives
				// start 3 and end 5.
				int start = stringFormat.IndexOf("{0:") + 3;
				int end = stringFormat.IndexOf('}', start);

				// The +1 skips the letter, leaving "2". A specifier without digits, such as
				// "{0:N}", leaves an empty string and int.Parse throws FormatException.
				var decimalsString = stringFormat.Substring(start+1, end-start-1);
				decimals = int.Parse(decimalsString);
			}
			else if (stringFormat.Length > 1) {
				round = true;
				// A bare specifier like "N2" yields 2 decimals and is wrapped into "{0:N2}".
				// One-character formats such as "N" disable rounding and are used as given.
				decimals = int.Parse(stringFormat.Substring(1));
				this.stringFormat = "{0:" + stringFormat + "}";
			}
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value) {
				case decimal decValue:
					// Math.Round resolves to its overload taking digits and MidpointRounding for
					// the matching type, so 2.345m with 2 decimals becomes 2.35.
					return FormatString(decValue, Math.Round);
				case double dblValue:
					return FormatString(dblValue, Math.Round);
				case null:
					return null;
				default:
					// Only decimal, double and null are handled; an int or float throws here.
					throw new ArgumentOutOfRangeException();
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}

		private string FormatString<T>(T innerValue, Func<T, int, MidpointRounding, T> roundMethod)
		{
			return string.Format(stringFormat, round ? roundMethod(innerValue, decimals, MidpointRounding.AwayFromZero) : innerValue);
		}

		private readonly bool round;
		private readonly int decimals;
		private readonly string stringFormat;
	}
}
