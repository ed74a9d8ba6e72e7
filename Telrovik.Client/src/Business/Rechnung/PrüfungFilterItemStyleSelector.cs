/*
 * Picks a menu style per item: the submenu style for group items, the plain item style for
 * everything else.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Rechnung
{
    internal class PrüfungFilterItemStyleSelector : StyleSelector
    {
        public Style PrüfungFilterMenuItemStyle { get; set; }
        public Style PrüfungFilterSubmenuItemStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is PrüfungFilterSubmenuItem)
                return PrüfungFilterSubmenuItemStyle;

            // Reached for leaf items and for any other entry in a group's list, including its
            // "all" selector and null entry.
            return PrüfungFilterMenuItemStyle;
        }
    }
}
