using System.Windows.Controls;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    /// <summary>
    /// Base of the style selectors of the menu's tree view items.
    /// </summary>
    internal abstract class TreeMenuItemStyleSelector : StyleSelector
    {
    }
}
