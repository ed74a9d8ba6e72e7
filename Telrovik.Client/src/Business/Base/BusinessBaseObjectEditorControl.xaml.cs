/*
 * Code-behind that keeps a BindableScrollBar and the ScrollViewers inside the same ColumnGrid in
 * sync. Moving the bar scrolls the viewers, and scrolling a viewer pushes its offset back to the
 * bar. Both handlers find the shared grid by walking up the visual tree from the element that
 * raised the event.
 */
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.Presentation.Windows;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telrovik.Client.Business.Base
{
    /// <summary>
    /// Interaction logic for BusinessBaseObjectEditorControl.xaml
    /// </summary>
    public partial class BusinessBaseObjectEditorControl : Telrovik.Client.Presentation.Windows.UserControl
	{
		public BusinessBaseObjectEditorControl()
		{
			InitializeComponent();
		}

		private void VerticalScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			var scrollBar = (ScrollBar)sender;
			// Only viewers whose name contains "VerticalSV" follow the bar, so other ScrollViewers
			// in the grid keep their own offset.
			foreach (var svFrame in GetColumnGrid(scrollBar).FindVisualChildren<ScrollViewer>().Where(s => s.Name.Contains("VerticalSV")))
				svFrame.ScrollToVerticalOffset(scrollBar.Value);
		}

		private void VerticalSV_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			var sv = (ScrollViewer)sender;
			var grid = GetColumnGrid(sv);
			if (grid != null)
			{
				// The first bar found in the grid is used. If the grid has no bar, the offset is
				// not mirrored anywhere.
				var scrollBar = grid.FindVisualChildren<BindableScrollBar>().FirstOrDefault();
				if (scrollBar is not null)
					scrollBar.Value = sv.VerticalOffset;
			}
		}

		static private ColumnGrid GetColumnGrid(FrameworkElement frameworkElement)
		{
			return frameworkElement.FindUpVisualTree<ColumnGrid>();
		}
	}
}
