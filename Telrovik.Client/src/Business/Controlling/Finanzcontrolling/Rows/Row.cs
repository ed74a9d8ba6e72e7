using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Presentation.List;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows
{
    /// <summary>
    /// Row of the controlling tree grid: an object with one value per column.
    /// </summary>
    public abstract class Row : ExpandableWrapper
    {
        protected Row(MinimalDto rowObject, RowColumnValue[] columnValues, Uri[] columnValueUris) : base(rowObject)
        {
            ColumnValues = columnValues;
            ColumnValueUris = columnValueUris;
        }

        public virtual MinimalDto RowObject => (MinimalDto)Object;

        public RowColumnValue[] ColumnValues { get; }

        public Uri[] ColumnValueUris { get; }

        public abstract Uri RowObjectUri { get; }

        public virtual bool HasHyperlink => false;

        public virtual bool IsFooterSum => false;

        public ParentPathItems ParentPathItems { get; private set; } = new ParentPathItems();

        public abstract RowId GetRowId();

        /// <summary>
        /// Rebuilds the path of the ancestors, from the root down to the direct parent.
        /// </summary>
        public void UpdateParentPathItems()
        {
            var items = new ParentPathItems();
            for (var parent = Parent; parent != null; parent = parent.Parent)
                items.Insert(0, parent.Object as MinimalDto);
            ParentPathItems = items;
            OnPropertyChanged(nameof(ParentPathItems));
        }

        public override bool Equals(object obj)
        {
            return obj is Row row && row.GetType() == GetType() && Equals(RowObject, row.RowObject);
        }

        public override int GetHashCode()
        {
            return RowObject?.GetHashCode() ?? 0;
        }
    }

    /// <summary>
    /// The objects of a row's ancestors, root first.
    /// </summary>
    public class ParentPathItems : List<MinimalDto>
    {
    }
}
