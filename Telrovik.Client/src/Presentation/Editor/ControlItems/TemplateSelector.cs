/*
 * Chooses between a preview template and an edit template for each item. The choice depends on an
 * IsEdit flag attached to the surrounding ItemsControl, not on the item itself.
 */
using System.Windows;
using System.Windows.Controls;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
    internal class TemplateSelectorParams
    {
        /// <summary>
        /// This attached flag is false unless set, so lists show the preview template by default.
        /// </summary>
        public static readonly DependencyProperty IsEditProperty = DependencyProperty.RegisterAttached("IsEdit", typeof(bool), typeof(TemplateSelectorParams), new PropertyMetadata(false));

        public static bool GetIsEdit(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEditProperty);
        }

        public static void SetIsEdit(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEditProperty, value);
        }
    }

    internal class TemplateSelector : DataTemplateSelector
    {
        public DataTemplate PreviewTemplate { get; set;  }
        public DataTemplate EditTemplate { get; set; }

        private bool GetEditMode(DependencyObject container)
        {
            // The nearest ItemsControl above the container supplies the flag, so the container
            // must already sit in a visual tree beneath one.
            var itemsControl = container.FindUpVisualTree<ItemsControl>();
            return (bool)itemsControl.GetValue(TemplateSelectorParams.IsEditProperty);
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return (GetEditMode(container) ? EditTemplate : PreviewTemplate);
        }
    }
}
