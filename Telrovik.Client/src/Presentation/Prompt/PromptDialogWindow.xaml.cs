using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Presentation.Prompt
{
	/// <summary>
	/// View of the <see cref="PromptDialog"/>.
	/// </summary>
	public partial class PromptDialogWindow : DialogWindow
	{
		public PromptDialogWindow()
		{
			InitializeComponent();
		}
	}
}
