using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Telrovik.Client.Presentation.Editor.ControlItems;

namespace Telrovik.Client.Presentation.List.Preview
{
	/// <summary>
	/// Creates the control a <see cref="PreviewControlItem"/> names (e.g. the bar chart of a
	/// Saisonkurve), its data context the item's object.
	/// </summary>
	internal class PreviewControlConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is PreviewControlItem item) || item.ControlType == null)
				return null;
			var control = (FrameworkElement)Activator.CreateInstance(item.ControlType);
			control.DataContext = item.SourceObject;
			return control;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
	}
}
