using System.Collections.Generic;
using Telrovik.BusinessObjects.AttachedFiles;
using Telrovik.BusinessObjects.Base;
using Telrovik.Client.Management.CommandLambdas.AttachedFiles;
using Telrovik.Client.Presentation.Commands.SharedCommands;
using Telrovik.Client.Presentation.Documents;
using Telrovik.Client.Presentation.Editor.AttachedFiles;
using Telrovik.Client.Presentation.Editor.AttachedFiles.Navigation;
using Telrovik.Client.Presentation.Log;
using Telrovik.Client.Presentation.Managers;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Common.CommandTransfer;
using Telrovik.Common.WebView2;

namespace Telrovik.Client.Presentation.List.Preview
{
	public partial class AttachedFilesTab
	{
		/// <summary>
		/// Tab of the preview pane for attached files; the content is the list box declared in the
		/// XAML.
		/// </summary>
		public AttachedFilesTab()
		{
			InitializeComponent();
		}
	}
}
