using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Common.Tasks
{
	/// <summary>
	/// View of the <see cref="TaskEditor"/>.
	/// </summary>
	public partial class TaskEditorControl : UserControl
	{
		public TaskEditorControl()
		{
			InitializeComponent();
		}
	}
}
