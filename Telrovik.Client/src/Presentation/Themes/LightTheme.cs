using System;
using System.ComponentModel;
using Xceed.Wpf.AvalonDock.Themes;

namespace Telrovik.Client.Presentation.Themes
{
	/// <summary>
	/// The display name is the label shown for this theme in theme selection.
	/// </summary>
	[DisplayName("Hell")]
	class LightTheme : GenericTheme
	{
		/// <summary>
		/// Relative pack URI into the Telrovik assembly's resources.
		/// </summary>
		public override Uri GetResourceUri() => new Uri("/Telrovik;component/Presentation/Themes/Light/Theme.xaml", UriKind.Relative);
	}
}
