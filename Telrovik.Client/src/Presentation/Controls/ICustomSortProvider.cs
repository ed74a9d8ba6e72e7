/*
 * Two interfaces share one member that returns a non-generic IComparer, one for a sort provider
 * and one for a column.
 */
using System.Collections.Generic;

namespace Telrovik.Client.Presentation.Controls
{
    internal interface ICustomSortProvider
    {
        System.Collections.IComparer GetCustomSort();
    }

    internal interface ICustomSortedColumn
    {
        System.Collections.IComparer GetCustomSort();
    }
}
