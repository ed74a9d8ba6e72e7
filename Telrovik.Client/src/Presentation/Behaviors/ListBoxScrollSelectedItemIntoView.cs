/*
 * Scrolls a ListBox so its selected item is visible after every selection change, whether the user
 * or a binding made it.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Telrovik.Client.Presentation.Behaviors
{
    internal class ListBoxScrollSelectedItemIntoView : Behavior<ListBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
        }

        private void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedItem = AssociatedObject.SelectedItem;
            // Clearing the selection makes SelectedItem null, so the scroll position stays where
            // it is.
            if (selectedItem != null)
                AssociatedObject.ScrollIntoView(selectedItem);
        }
    }
}
