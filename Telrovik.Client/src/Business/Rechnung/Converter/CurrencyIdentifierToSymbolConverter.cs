/*
 * Turns a currency identifier into the text of its CurrencyInfo, and can be used directly as a
 * XAML markup extension because ProvideValue returns the instance.
 */
#nullable disable

using Telrovik.BusinessObjects.Rechnung;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Business.Rechnung.Converter
{
	internal class CurrencyIdentifierToSymbolConverter : MarkupExtension, IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string currencyIdentifier = (string)value;
			// A null or empty identifier yields null instead of calling GetCurrency.
			if (string.IsNullOrEmpty(currencyIdentifier))
				return null;
			return CurrencyInfo.GetCurrency(currencyIdentifier).ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		public override object ProvideValue(IServiceProvider serviceProvider) => this;
	}
}
