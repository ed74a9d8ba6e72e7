/*
 * WPF multi-value converter, also usable inline as a markup extension, that shows a Kostenart
 * detail only when an Einzelplan text exists and, unless the orphan-only flag is set, contains the
 * search text case-insensitively.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;

internal class KostenartDetailVisibilityConverter : MarkupExtension
	, IMultiValueConverter
{
	public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
	{
		// Expects at least three bound values; a non-string value counts as empty and a non-bool
		// flag as false.
		var einzelplan = values[0] is string ? values[0].ToString() : "";
		var onlyOrphanKostenarten = values[1] is bool && (bool)values[1];
		var searchText = values[2] is string ? values[2].ToString() : "";

		if(string.IsNullOrEmpty(einzelplan))
			return Visibility.Collapsed;

		if(!onlyOrphanKostenarten && !string.IsNullOrEmpty(searchText) && !einzelplan.ToLower().Contains(searchText.ToLower()))
			return Visibility.Collapsed;

		return Visibility.Visible;
	}

	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}

	public override object ProvideValue(IServiceProvider serviceProvider)
	{
		return this;
	}
}
