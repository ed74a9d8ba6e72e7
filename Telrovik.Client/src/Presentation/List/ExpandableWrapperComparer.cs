/*
 * Compares wrappers by their position in a sequence given at construction. A collection view can
 * use it to show items in an order worked out beforehand, for example the flat list built by
 * ExpandableWrapperSorter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Client.Presentation.List
{
    internal class ExpandableWrapperComparer : IComparer
    {
        private readonly Dictionary<ExpandableWrapper, int> expandableWrappersToIndexDictionary;

        public ExpandableWrapperComparer(IEnumerable<ExpandableWrapper> sortedExpandableWrappers)
        {
            // Maps each wrapper to its index in the sequence; a wrapper that appears twice makes
            // ToDictionary throw.
            this.expandableWrappersToIndexDictionary = sortedExpandableWrappers
                .Select((expandableWrapper, index) => new { expandableWrapper, index })
                .ToDictionary(x => x.expandableWrapper, x => x.index);
        }

        public int Compare(object x, object y)
        {
            ExpandableWrapper expandableWrapperX = (ExpandableWrapper)x;
            ExpandableWrapper expandableWrapperY = (ExpandableWrapper)y;
            // A wrapper missing from the construction sequence throws KeyNotFoundException here.
            int indexX = this.expandableWrappersToIndexDictionary[expandableWrapperX];
            int indexY = this.expandableWrappersToIndexDictionary[expandableWrapperY];
            return indexX.CompareTo(indexY);
        }
    }
}
