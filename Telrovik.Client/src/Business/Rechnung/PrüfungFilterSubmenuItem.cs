/*
 * Groups filter entries under a heading and exposes a three-state check summary. The list shown as
 * the group's children starts with an "all" selector and a null entry, followed by the entries
 * themselves. The selector and the group summary read the same copied array, so toggling one entry
 * changes both.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Client.Business.Rechnung
{
    public class PrüfungFilterSubmenuItem
    {
        /// <summary>
        /// Reads true only when every entry is checked. Setting it pushes the value to all entries.
        /// </summary>
        private class AllSelector
        {
            private readonly PrüfungFilterSubmenuItem parent;

            public string DisplayName { get; } = "Alle Prüfungen";

            public AllSelector(PrüfungFilterSubmenuItem parent)
            {
                this.parent = parent;
            }

            public bool IsChecked
            {
                get => this.parent.subItems.All(e => e.IsChecked);
                set
                {
                    foreach (var item in this.parent.subItems)
                    {
                        item.IsChecked = value;
                    }
                }
            }
        }

        private readonly IEnumerable<PrüfungFilterMenuItem> subItems;

        public PrüfungFilterSubmenuItem(string groupName, IEnumerable<PrüfungFilterMenuItem> subItems)
        {
            this.GroupName = groupName;
            // A one-time copy, so the source sequence is enumerated once and later changes to it
            // do not affect the group.
            this.subItems = subItems.ToArray();
            this.SubItems = new object[] { new AllSelector(this), null }.Concat(this.subItems).ToArray();
        }

        public bool? IsChecked
        {
            get
            {
                // Gives true for all checked, null for some, false for none. An empty group reads
                // true, because All holds on no elements.
                if (this.subItems.All(s => s.IsChecked))
                    return true;

                if (this.subItems.Any(s => s.IsChecked))
                    return null;

                return false;
            }
        }

        public string GroupName { get; }

        public ICollection<object> SubItems { get; }
    }
}
