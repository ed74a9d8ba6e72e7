/*
 * Prompt dialog whose view is a private nested window that merges the Rechnung icon resources into
 * its own resources when it is constructed.
 */
#nullable disable

using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Prompt;
using System;
using System.Windows;

namespace Telrovik.Client.Business.Rechnung.Controls
{
	[CorrespondingView(typeof(RechnungPromptDialog.Window))]
	internal class RechnungPromptDialog : PromptDialog
	{
		private new class Window : PromptDialogWindow
		{
			public Window()
			{
				Resources.MergedDictionaries.Add(new ResourceDictionary
				{
					Source = new Uri($";component/Business/Rechnung/Icons.xaml", UriKind.RelativeOrAbsolute)
				});
			}
		}
	}
}
