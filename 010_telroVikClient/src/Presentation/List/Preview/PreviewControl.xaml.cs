using System.Collections.Generic;
using System.Windows;
using Telrovik.BusinessObjects.Localization;
using Telrovik.Client.Management.CommandLambdas.AttachedFiles;
using Telrovik.Client.Presentation.Commands.SharedCommands;
using Telrovik.Client.Presentation.Documents;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Log;
using Telrovik.Client.Presentation.Managers;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Common.Environment;

namespace Telrovik.Client.Presentation.List.Preview
{
	public partial class PreviewControl
	{
		/// <summary>
		/// Registered without metadata, so the default is null and no callback runs on change;
		/// readers must handle a null sequence.
		/// </summary>
		public static readonly DependencyProperty GroupItemsProperty =
			DependencyProperty.Register(nameof(GroupItems), typeof(IEnumerable<GroupItem>), typeof(PreviewControl));

		/// <summary>
		/// Internal wrapper over the dependency property; bindings go through the property itself.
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
