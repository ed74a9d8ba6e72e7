/*
 * Remembers whether an Expander is open, in a dictionary keyed by the expander's DataContext that
 * several expanders can share. On attach it restores any stored state, then writes each Expanded
 * and Collapsed event back to Store until it detaches.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    internal class ExpandedDictionaryBehavior : Behavior<Expander>
    {
        public static readonly DependencyProperty StoreProperty = DependencyProperty.Register(
    "Store",
    typeof(IDictionary<object, bool>),
    typeof(ExpandedDictionaryBehavior),
    new PropertyMetadata(null));

        public IDictionary<object, bool> Store
        {
            get => (IDictionary<object, bool>) GetValue(StoreProperty);
            set => SetValue(StoreProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Store is read without a null check, so it must be bound before the behavior
            // attaches. A DataContext with no entry keeps the expander's current state.
            if(Store.TryGetValue(AssociatedObject.DataContext, out var value))
            {
                AssociatedObject.IsExpanded = value;
            }
            AssociatedObject.Expanded += OnExpanded;
            AssociatedObject.Collapsed += OnCollapsed;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Expanded -= OnExpanded;
            AssociatedObject.Collapsed -= OnCollapsed;
            base.OnDetaching();
        }

        private void OnCollapsed(object sender, RoutedEventArgs e)
        {
            SetValue(false);
        }

        private void OnExpanded(object sender, RoutedEventArgs e)
        {
            SetValue(true);
        }

        private void SetValue(bool value)
        {
            // The key is the DataContext at event time, so the entry follows the current data, not
            // the data seen on attach.
            Store[AssociatedObject.DataContext] = value;
        }
    }
}
