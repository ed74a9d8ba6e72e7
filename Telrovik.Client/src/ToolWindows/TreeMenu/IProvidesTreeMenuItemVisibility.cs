/*
 * Reports, read-only, whether a tree menu item is visible.
 */
namespace Telrovik.Client.ToolWindows.TreeMenu
{
    internal interface IProvidesTreeMenuItemVisibility
    {
        bool IsVisible { get; }
    }
}
