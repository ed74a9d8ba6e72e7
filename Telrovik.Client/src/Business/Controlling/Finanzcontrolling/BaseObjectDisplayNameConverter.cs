using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
	/// <summary>
	/// Display text of a base object, e.g. "4711 Material"; rows are unwrapped to their object and
	/// no object gives an empty text.
	/// </summary>
	internal class BaseObjectDisplayNameConverter : MarkupExtension, IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var valueObject = value is Row row ? row.RowObject : value;
			return valueObject?.ToString() ?? string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		public override object ProvideValue(IServiceProvider serviceProvider) => this;
	}
}
