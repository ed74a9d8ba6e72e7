/*
 * Code-behind of the view for PermissionHistoryViewModel; it only loads the XAML-defined content.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Staff.PermissionedObjects.Historization
{
  /// <summary>
  /// View for <see cref="PermissionHistoryViewModel"/>.
  /// </summary>
  public partial class PermissionHistory : UserControl
  {
    public PermissionHistory()
    {
      InitializeComponent();
    }
  }
}
