using System.Collections;
using System.ComponentModel;

namespace Telrovik.Client.Presentation.Controls
{
    /// <summary>
    /// How a list is sorted by one column: the member sorted by, the direction, and optionally a
    /// comparer of whole rows used instead of the member.
    /// </summary>
    public class ColumnSortDescription
    {
        public ColumnSortDescription(string sortMemberPath, ListSortDirection sortDirection, IComparer comparer = null)
        {
            SortMemberPath = sortMemberPath;
            SortDirection = sortDirection;
            Comparer = comparer;
        }

        public string SortMemberPath { get; }

        public ListSortDirection SortDirection { get; }

        public IComparer Comparer { get; }
    }
}
