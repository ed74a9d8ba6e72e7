/*
 * Picks a view for each preview tab from the CorrespondingViewAttribute on the item's type. It
 * builds a DataTemplate that creates that view with its DataContext bound to the item, caching one
 * template per view type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telrovik.Client.Presentation.List.Preview {
    public class PreviewTabSelector : DataTemplateSelector {
        readonly IDictionary<Type, DataTemplate> templates = new Dictionary<Type, DataTemplate>();

        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            // An item type without the attribute yields a null view type, which the dictionary
            // lookup rejects with an exception.
            var viewType = item.GetType().GetCustomAttribute<CorrespondingViewAttribute>()?.ViewType;

            if (!templates.TryGetValue(viewType, out DataTemplate template)) {
                template = new DataTemplate();

                var factory = new FrameworkElementFactory(viewType);
                // A path-less Binding on DataContext binds the view to the inherited data context
                // itself, the tab view model.
                factory.SetBinding(FrameworkElement.DataContextProperty, new Binding());

                template.VisualTree = factory;
                templates.Add(viewType, template);
            }

            return template;
        }
    }
}
