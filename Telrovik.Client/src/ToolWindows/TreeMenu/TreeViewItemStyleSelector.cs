/*
 * Picks TextBoxHeaderStyle for menu groups and DefaultStyle for every other item; both styles are
 * set from outside, and an unset one yields null.
 */
namespace Telrovik.Client.ToolWindows.TreeMenu
{
    using System.Windows;
    using System.Windows.Controls;

    internal class TreeViewItemStyleSelector : TreeMenuItemStyleSelector
    {
        public Style TextBoxHeaderStyle { get; set; }

        public Style DefaultStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            return (item is TreeMenuGroup)
                ? this.TextBoxHeaderStyle
                : this.DefaultStyle;
        }
    }
}
