/*
 * Code-behind whose constructor only loads the XAML-defined layout of this partial view class.
 */
using System.Collections.Generic;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Presentation.List.Preview
{
	public partial class AttachedFilesTab
	{
		public AttachedFilesTab()
		{
			InitializeComponent();
		}
	}
}
