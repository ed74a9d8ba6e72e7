/*
 * Picks the editable preview template for items that implement IEditableList and the plain preview
 * template for everything else, including null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.Presentation.List
{
    internal class PreviewTemplateSelector : DataTemplateSelector
    {
        public DataTemplate PreviewTemplate { get; set; }
        public DataTemplate EditablePreviewTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is IEditableList)
                return EditablePreviewTemplate;
            else
                return PreviewTemplate;
        }
    }
}
