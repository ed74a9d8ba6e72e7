/*
 * Partial WPF control that exposes its collection of group items as a dependency property, so the
 * collection can be set through XAML or data binding and read back through a typed wrapper.
 */
using System.Collections.Generic;
using System.Windows;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Presentation.List.Preview
{
	public partial class PreviewControl
	{
		public static readonly DependencyProperty GroupItemsProperty =
			DependencyProperty.Register(nameof(GroupItems), typeof(IEnumerable<GroupItem>), typeof(PreviewControl));

		/// <summary>
		/// The wrapper only forwards to GetValue and SetValue, and bindings write the dependency
		/// property directly, so any extra logic placed here would not run for bound updates.
		/// </summary>
		internal IEnumerable<GroupItem> GroupItems
		{
			get => (IEnumerable<GroupItem>)GetValue(GroupItemsProperty);
			set => SetValue(GroupItemsProperty, value);
		}

		public PreviewControl()
		{
			InitializeComponent();
		}
	}
}
