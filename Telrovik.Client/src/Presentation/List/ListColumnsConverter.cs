using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telrovik.Client.Presentation.List
{
	/// <summary>
	/// Makes the grid columns of a list from its <see cref="ListColumn"/>s, for
	/// DataGridExtender.BindableColumns: a check box column for a yes/no value, else a text column
	/// in the column's format.
	/// </summary>
	internal class ListColumnsConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
			value is IEnumerable<ListColumn> columns ? new ObservableCollection<DataGridColumn>(columns.Select(CreateColumn)) : null;

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

		private static DataGridColumn CreateColumn(ListColumn column)
		{
			var binding = new Binding(column.Path) { Mode = BindingMode.OneWay, StringFormat = column.StringFormat, ConverterCulture = CultureInfo.CurrentCulture };
			return (Nullable.GetUnderlyingType(column.ValueType) ?? column.ValueType) == typeof(bool)
				? new DataGridCheckBoxColumn { Header = column.Header, Binding = binding }
				: new DataGridTextColumn { Header = column.Header, Binding = binding };
		}
	}
}
