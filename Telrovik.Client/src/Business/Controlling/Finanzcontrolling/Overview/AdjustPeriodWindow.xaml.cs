/*
 * Code-behind for the AdjustPeriod dialog window; the constructor only loads the content defined
 * in XAML through InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{

	using Telrovik.Client.Presentation;

	/// <summary>
	/// Interaction logic for AdjustPeriodWindow.xaml
	/// </summary>
	public partial class AdjustPeriodWindow : DialogWindow
	{
		public AdjustPeriodWindow()
		{
			this.InitializeComponent();
		}
	}
}
