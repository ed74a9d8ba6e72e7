/*
 * Button with an Icon dependency property of type object and default metadata, which a style or
 * template can bind to.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Rechnung.Controls
{
	internal class IconButton : Button
	{
		public static readonly DependencyProperty IconProperty = DependencyProperty.Register(nameof(Icon), typeof(object), typeof(IconButton));

		public object Icon
		{
			get { return GetValue(IconProperty); }
			set { SetValue(IconProperty, value); }
		}
	}
}
