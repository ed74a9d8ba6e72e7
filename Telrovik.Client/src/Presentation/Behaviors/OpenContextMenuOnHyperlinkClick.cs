/*
 * Opens a Hyperlink's own ContextMenu on an ordinary click and places it below the element that
 * contains the hyperlink.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Interactivity;

namespace Telrovik.Client.Presentation.Behaviors
{
    internal class OpenContextMenuOnHyperlinkClick : Behavior<Hyperlink>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.Click += OnHyperlinkClick;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.Click -= OnHyperlinkClick;
        }

        private void OnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            // A Hyperlink is not a UIElement, so the menu is anchored to its parent. A ContextMenu
            // must already be set on the hyperlink.
            this.AssociatedObject.ContextMenu.PlacementTarget = this.AssociatedObject.Parent as UIElement;
            this.AssociatedObject.ContextMenu.Placement = PlacementMode.Bottom;
            this.AssociatedObject.ContextMenu.IsOpen = true;
        }
    }
}
