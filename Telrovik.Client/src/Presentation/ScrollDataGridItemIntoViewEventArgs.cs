/*
 * Event data naming an item to scroll into view, optionally together with the name of the data
 * grid that should scroll.
 */
using System;

namespace Telrovik.Client.Presentation
{
    internal class ScrollDataGridItemIntoViewEventArgs : EventArgs
    {
        public ScrollDataGridItemIntoViewEventArgs(object item)
        {
            Item = item;
        }

        /// <summary>
        /// With the single-argument constructor, Name stays null.
        /// </summary>
        public ScrollDataGridItemIntoViewEventArgs(string dataGridName, object item) : this(item)
        {
            Name = dataGridName;
        }

        public object Item { get; }
        public string Name { get; }
    }
}
