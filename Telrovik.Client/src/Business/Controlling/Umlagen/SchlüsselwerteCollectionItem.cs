using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    /// <summary>
    /// Key values of a distribution key as an editable list; pasted spreadsheet rows are added
    /// through AddCommand.
    /// </summary>
    internal class SchlüsselwerteCollectionItem : CollectionItem
    {
        public SchlüsselwerteCollectionItem(
            object sourceObject,
            string property,
            ControlItemConfiguration configuration,
            ItemsSource itemsSource) :
            base(
                sourceObject,
                property,
                configuration,
                itemsSource)
        {
        }
    }
}
