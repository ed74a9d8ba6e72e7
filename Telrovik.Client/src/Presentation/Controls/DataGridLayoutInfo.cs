using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Telrovik.Client.Presentation.Controls
{
    /// <summary>
    /// The layout of a data grid kept with the view settings: order, width and visibility of the
    /// columns and the sorting.
    /// </summary>
    [Serializable]
    public class DataGridLayoutInfo
    {
        public List<ColumnLayoutInfo> Columns { get; set; } = new List<ColumnLayoutInfo>();

        [Serializable]
        public class ColumnLayoutInfo
        {
            /// <summary>
            /// The column's header text, which identifies it.
            /// </summary>
            public string Header { get; set; }

            public int DisplayIndex { get; set; }

            public double Width { get; set; }

            public bool IsVisible { get; set; }

            public ListSortDirection? SortDirection { get; set; }
        }
    }
}
