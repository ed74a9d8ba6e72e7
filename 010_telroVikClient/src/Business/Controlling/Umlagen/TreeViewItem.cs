using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    /// <summary>
    /// Field choosing several objects of a hierarchy, e.g. the cost types of an allocation; the
    /// offered objects form the tree through their ParentId.
    /// </summary>
    internal class TreeViewItem : CollectionItem
    {
        public TreeViewItem(object sourceObject, string property, ControlItemConfiguration configuration, ItemsSource itemsSource)
            : base(sourceObject, property, configuration, itemsSource)
        {
        }
    }
}
