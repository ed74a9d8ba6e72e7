/*
 * Lets callers refresh a grid's layout info and read its sort descriptions.
 */
using System.Collections.Generic;

namespace Telrovik.Client.Presentation.Controls
{
    public interface IDataGridAccessor
    {
        void UpdateDataGridLayoutInfo();

        IEnumerable<ColumnSortDescription> GetColumnSortDescriptions();
    }
}
