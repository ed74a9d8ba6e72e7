using System.Linq;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    /// <summary>
    /// Field choosing several objects of a hierarchy, e.g. the cost types of an allocation; the
    /// offered objects form the tree through their ParentId, in which
    /// <see cref="KostenartTreeSelector"/> chooses them.
    /// </summary>
    internal class TreeViewItem : CollectionItem
    {
        public TreeViewItem(object sourceObject, string property, ControlItemConfiguration configuration, ItemsSource itemsSource)
            : base(sourceObject, property, configuration, itemsSource)
        {
            AddCommands = new[] { new UICommand("Hinzufügen", _ => SelectInTree()) };
        }

        /// <summary>
        /// The tree shows the chosen objects checked; afterwards the field holds the checked ones.
        /// </summary>
        private void SelectInTree()
        {
            var selector = new KostenartTreeSelector(AllItems.OfType<KostenartListBaseDto>(), Collection.OfType<KostenartListBaseDto>());
            if (selector.ShowDialog(this) != true)
                return;
            var selected = selector.SelectedKostenarten;
            OnRemove(Collection.Where(k => !selected.Contains(k)).ToArray());
            AddToCollection(selected.Where(k => !Collection.Contains(k)).ToArray());
        }
    }
}
