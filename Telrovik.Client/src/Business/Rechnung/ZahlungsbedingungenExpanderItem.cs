/*
 * Splits the expander's Items into two bindable views: the one ZahlungsbedingungenControlItem and
 * all other control items. Both views are rebuilt whenever the source object or Items changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;

namespace Telrovik.Client.Business.Rechnung
{
    internal class ZahlungsbedingungenExpanderItem : ExpanderItem
    {
        /// <summary>
        /// Items without the ZahlungsbedingungenControlItem, kept in their original order.
        /// </summary>
        private IEnumerable<ControlItem> controlItems;
        private ZahlungsbedingungenControlItem zahlungsbedingungenControlItem;

        public ZahlungsbedingungenExpanderItem(ExpanderState expanderItem, object data) : base(expanderItem, null, false)
        {
        }

        public IEnumerable<ControlItem> ControlItems
        {
            get => controlItems;
            private set
            {
                // UpdateItems builds a new array each time, and arrays compare by reference, so
                // this guard never stops a ControlItems update.
                if (Equals(controlItems, value))
                {
                    return;
                }
                controlItems = value;
                OnPropertyChanged();
            }
        }

        public ZahlungsbedingungenControlItem ZahlungsbedingungenControlItem
        {
            get => zahlungsbedingungenControlItem;
            private set
            {
                if (Equals(zahlungsbedingungenControlItem, value))
                {
                    return;
                }
                zahlungsbedingungenControlItem = value;
                OnPropertyChanged();
            }
        }

        public override void OnSourceObjectChanged()
        {
            UpdateItems();
        }

        /// <summary>
        /// Base handling runs first, then both views are rebuilt from the new Items.
        /// </summary>
        protected override void OnItemsChanged()
        {
            base.OnItemsChanged();

            UpdateItems();
        }

        private void UpdateItems()
        {
            ControlItems = Items.Where(controlItem => !(controlItem is ZahlungsbedingungenControlItem)).ToArray();
            // Single throws when Items holds none or several, so Items must contain exactly one
            // ZahlungsbedingungenControlItem.
            ZahlungsbedingungenControlItem = Items.OfType<ZahlungsbedingungenControlItem>().Single();
        }
    }
}
