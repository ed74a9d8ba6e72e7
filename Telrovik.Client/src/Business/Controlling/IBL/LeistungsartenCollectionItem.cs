/*
 * Collection control item for Leistungsarten. It adds table printing with one row per entry: the
 * name and the price formatted as currency.
 */
using System.Collections;
using System.Collections.Generic;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Print;
using System.Linq;
using System.Windows;

namespace Telrovik.Client.Business.Controlling.IBL
{
    class LeistungsartenCollectionItem : CollectionItem, IPrintableAsTable
    {
        public LeistungsartenCollectionItem(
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

        public string TableTitle => null;

        /// <summary>
        /// The price column is right-aligned so the amounts line up on the decimal separator.
        /// </summary>
        public IList<TablePrintColumn> Columns => new[] {
            new TablePrintColumn("Name"),
            new TablePrintColumn("Preis") { TextAlignment = TextAlignment.Right }
        };

        public IEnumerable<IEnumerable<string>> Rows
        {
            get
            {
                var result = new List<List<string>>();

                // Rows follow the order of Collection. Each element is cast to LeistungsartDto, so
                // any other element type throws.
                foreach (LeistungsartDto leistungsart in Collection.Cast<LeistungsartDto>())
                {
                    var values = new List<string>
                    {
                        leistungsart.Name,
                        $"{leistungsart.Preis:C2}"
                    };
                    result.Add(values);
                }

                return result;
            }
        }

        #endregion
    }
}
