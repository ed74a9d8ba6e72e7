/*
 * Code-behind for the view that displays a NonTransferableList; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
	public partial class NonTransferableListWindow : UserControl
	{
		public NonTransferableListWindow()
		{
			InitializeComponent();
		}
	}
}
