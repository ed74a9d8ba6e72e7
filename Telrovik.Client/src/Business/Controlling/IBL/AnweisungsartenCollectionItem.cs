/*
 * Editor collection item for instruction types that can also be printed as a one-column table. The
 * constructor only forwards its arguments to CollectionItem. The IPrintableAsTable members give no
 * title, a single Name column and one row per instruction type in the collection.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Business.Controlling.IBL
{
    /// <summary>
    /// Instruction types of an order type as an editable list; printing lists the names in
    /// collection order.
    /// </summary>
    class AnweisungsartenCollectionItem : CollectionItem, IPrintableAsTable
    {
        public AnweisungsartenCollectionItem(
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

        #region IPrintableAsTable Members

        /// <summary>
        /// Null means the printed table has no title of its own.
        /// </summary>
        public string TableTitle => null;

        public IList<TablePrintColumn> Columns => new[] {
            new TablePrintColumn("Name")
        };

        /// <summary>
        /// Every element must be an AnweisungsartDto for Cast to succeed. ToList builds the rows
        /// when the property is read, so edits made afterwards do not change an already built
        /// table.
        /// </summary>
        public IEnumerable<IEnumerable<string>> Rows =>
            Collection.Cast<AnweisungsartDto>().Select(a => new List<string> { a.Name }).ToList();

        #endregion
    }
}
