using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Rechnung
{
	/// <summary>
	/// Interaction logic for SimpleKreditorSetterDialog.xaml
	/// </summary>
	public partial class SimpleKreditorSetterDialog : DialogWindow
	{
		/// <inheritdoc />
		public SimpleKreditorSetterDialog()
		{
			// Loads the controls declared in the XAML; the dialog has no behaviour of its own
			// beyond what DialogWindow provides.
			this.InitializeComponent();
		}
	}
}
