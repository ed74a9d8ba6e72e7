/*
 * Yields true only when the bound value is not null and Equals PrüfungInfo.Restart; converting
 * back throws, and ProvideValue returns the instance for markup use.
 */
#nullable disable

using Telrovik.BusinessObjects.Rechnung;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Business.Rechnung.Converter
{
	class IsRestartedConverter : MarkupExtension, IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ((value != null) && (value.Equals(PrüfungInfo.Restart)));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}

		public override object ProvideValue(IServiceProvider serviceProvider) => this;
	}
}
