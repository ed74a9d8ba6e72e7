using System;
using System.Linq;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows
{
    /// <summary>
    /// Row of a parent object whose values are the sums of its children.
    /// </summary>
    internal class GroupRow : Row
    {
        private readonly Uri groupRowUri;

        public GroupRow(MinimalDto rowObject, Uri groupRowUri, RowColumnValue[] columnValues, Uri[] columnValueUris, GroupRowPosition position)
            : base(rowObject, columnValues, columnValueUris)
        {
            this.groupRowUri = groupRowUri;
            GroupRowPosition = position;
        }

        public GroupRowPosition GroupRowPosition { get; }

        /// <summary>
        /// Sorts the row behind its siblings.
        /// </summary>
        public bool IsLastGroupRowInSubTree { get; set; }

        public override Uri RowObjectUri => groupRowUri;

        public override bool HasHyperlink => groupRowUri != null;

        public override bool IsFooterSum => GroupRowPosition == GroupRowPosition.Footer;

        public override RowId GetRowId() => new RowId(RowType.GroupRow, RowObject?.Id ?? 0, null);

        /// <summary>
        /// Sets every column to the sum of the children; the given columns stay empty.
        /// </summary>
        public void UpdateSums(int[] nullSumColumnIndices)
        {
            var children = Children.OfType<Row>().ToArray();
            for (var i = 0; i < ColumnValues.Length; i++)
            {
                if (nullSumColumnIndices != null && nullSumColumnIndices.Contains(i))
                {
                    ColumnValues[i].Value = null;
                    continue;
                }

                decimal? sum = null;
                foreach (var child in children)
                {
                    var value = child.ColumnValues[i].Value;
                    if (value.HasValue)
                        sum = (sum ?? 0) + value;
                }
                ColumnValues[i].Value = sum;
            }
        }
    }

    internal class GroupRowWithoutKapazitäten : GroupRow, ICannotHaveKapazitäten
    {
        public GroupRowWithoutKapazitäten(MinimalDto rowObject, Uri groupRowUri, RowColumnValue[] columnValues, Uri[] columnValueUris, GroupRowPosition position)
            : base(rowObject, groupRowUri, columnValues, columnValueUris, position)
        {
        }
    }

    /// <summary>
    /// Marks rows that never show capacities.
    /// </summary>
    internal interface ICannotHaveKapazitäten
    {
    }
}
