/*
 * Code-behind for the column selection dialog; it only loads its markup.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import {
	using Telrovik.Client.Presentation.Windows;

	public partial class ImportColumnSelectorWindow : DialogWindow {
		public ImportColumnSelectorWindow() {
			this.InitializeComponent();
		}
	}
}
