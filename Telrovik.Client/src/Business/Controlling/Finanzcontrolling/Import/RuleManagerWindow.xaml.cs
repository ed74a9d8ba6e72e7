/*
 * Code-behind for the rule manager dialog window; it only loads its XAML layout.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
	public partial class RuleManagerWindow : Telrovik.Client.Presentation.Windows.DialogWindow
	{
		public RuleManagerWindow()
		{
			InitializeComponent();
		}
	}
}
