/*
 * Provides a toggle button that opens an attached context menu when it becomes checked. It
 * unchecks itself again once that menu closes, so the button's pressed state follows whether the
 * menu is open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telrovik.Client.Presentation.Controls;

class DropdownButton : ToggleButton
{
    private ContextMenu dropdownMenu;

    public PlacementMode DropdownPlacement { get; set; } = PlacementMode.Bottom;

    public DropdownButton()
    {
        base.Checked += this.DropdownButton_Checked;
    }

    public ContextMenu DropdownMenu
    {
        get
        {
            return this.dropdownMenu;
        }
        set
        {
            // The Closed handler moves from the old menu to the new one, so a replaced menu no
            // longer unchecks this button.
            ContextMenu contextMenu = this.dropdownMenu;
            if (contextMenu != null)
            {
                contextMenu.Closed -= this.DropdownMenu_Closed;
            }
            this.dropdownMenu = value;
            contextMenu = this.dropdownMenu;
            if (contextMenu != null)
            {
                contextMenu.Closed += this.DropdownMenu_Closed;
            }
        }
    }

    private void DropdownMenu_Closed(object sender, RoutedEventArgs e)
    {
        this.IsChecked = new bool?(false);
    }

    private void DropdownButton_Checked(object sender, RoutedEventArgs e)
    {
        // The menu is positioned relative to the button using DropdownPlacement, which defaults to
        // below it.
        this.DropdownMenu.PlacementTarget = sender as ToggleButton;
        this.DropdownMenu.Placement = this.DropdownPlacement;
        this.DropdownMenu.IsOpen = true;
    }

    /// <summary>
    /// Registered as a dependency property with a default of false, so styles and bindings can set
    /// it.
    /// </summary>
    public static readonly DependencyProperty HideDownArrowProperty =
        DependencyProperty.Register("HideDownArrow", typeof(bool), typeof(DropdownButton),
        new PropertyMetadata(false));

    public bool HideDownArrow
    {
        get { return (bool)GetValue(HideDownArrowProperty); }
        set { SetValue(HideDownArrowProperty, value); }
    }
}
