/*
 * Code-behind for a dialog window that only loads its XAML layout and adds nothing to the
 * DialogWindow base.
 */
using System.Windows;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
  /// <summary>
  /// Interaktionslogik für KostenartTreeSelectorWindow.xaml
  /// </summary>
  public partial class KostenartTreeSelectorWindow : DialogWindow
  {
    public KostenartTreeSelectorWindow()
    {
      InitializeComponent();
    }
  }
}
