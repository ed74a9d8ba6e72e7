/*
 * Lets subclasses turn their generated rows into a displayed tree. CreateGroupRows walks each row
 * up its parent chain, reusing or creating group rows. GenerateTreeRows then sums the group rows
 * bottom-up, sorts each level, flattens the tree into a list and updates each row's parent path.
 * Parents are looked up by id in parentsById, which the constructor builds once. Each group row
 * gets fresh column values, one per column definition id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.Client.Presentation.List;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows
{
    /// <summary>
    /// Builds the group rows above generated rows from the parent objects and flattens the tree
    /// in display order, parents before children (footer rows after them).
    /// </summary>
    internal abstract class RowGenerator<T> where T : Row
    {
        protected readonly IEnumerable<MinimalDto> parents;
        protected readonly IDictionary<int, MinimalDto> parentsById;
        protected readonly Guid[] columnDefinitionIds;
        protected readonly Uri[] columnValueUris;
        protected readonly int[] nullSumColumnIndices;

        protected RowGenerator(IEnumerable<MinimalDto> parents, IEnumerable<Guid> columnDefinitionIds, Uri[] columnValueUris, int[] nullSumColumnIndices)
        {
            // Null parents are dropped; for duplicate ids, the first parent wins in the
            // dictionary.
            this.parents = parents.Where(p => p != null).ToArray();
            parentsById = new Dictionary<int, MinimalDto>();
            foreach (var parent in this.parents)
            {
                if (!parentsById.ContainsKey(parent.Id))
                    parentsById.Add(parent.Id, parent);
            }
            this.columnDefinitionIds = columnDefinitionIds.ToArray();
            this.columnValueUris = columnValueUris;
            // Null means that no column is treated specially when sums are updated.
            this.nullSumColumnIndices = nullSumColumnIndices ?? new int[0];
        }

        /// <summary>
        /// New value objects on every enumeration, one per column.
        /// </summary>
        protected IEnumerable<RowColumnValue> EmptyColumnValues => columnDefinitionIds.Select(_ => new RowColumnValue());

        protected virtual MinimalDto GetParent(Row row)
        {
            // Only rows whose object has a ParentId found among the parents get a parent; every
            // other row becomes a root.
            if (row.RowObject is IHasParentDto { ParentId: int parentId } && parentsById.TryGetValue(parentId, out var parent))
                return parent;
            return null;
        }

        protected virtual GroupRow GetGroupRow(MinimalDto obj, bool isLastGroupRowInSubTree)
        {
            return new GroupRow(obj, GetGroupRowUri(obj), EmptyColumnValues.ToArray(), columnValueUris, GetGroupRowPosition(obj))
            {
                IsLastGroupRowInSubTree = isLastGroupRowInSubTree
            };
        }

        protected virtual Uri GetGroupRowUri(MinimalDto obj) => null;

        protected GroupRowPosition GetGroupRowPosition(MinimalDto obj)
        {
            // A Bilanzposition with HasFooterSum becomes a footer, which is shown after its
            // children; every other object becomes a header.
            return obj is BilanzpositionListBaseDto { HasFooterSum: true } ? GroupRowPosition.Footer : GroupRowPosition.Header;
        }

        /// <summary>
        /// Hangs the rows under group rows of their parents, creating the missing ones, and
        /// returns the rows that have no parent.
        /// </summary>
        protected IList<Row> CreateGroupRows(IEnumerable<Row> rows, IDictionary<MinimalDto, GroupRow> rowsPerRowObject, bool isLastGroupRowInSubTree)
        {
            var roots = new List<Row>();
            foreach (var row in rows)
            {
                Row child = row;
                var parentObject = GetParent(child);
                while (parentObject != null)
                {
                    // If the parent already has a group row, the child is attached there and set
                    // to null, because that tree's root has already been recorded.
                    if (rowsPerRowObject.TryGetValue(parentObject, out var existing))
                    {
                        existing.Children.Add(child);
                        child = null;
                        break;
                    }

                    // A missing group row is created and registered so later rows reuse it, and
                    // the climb continues from it. For example, rows A and B both have parent P,
                    // whose parent is Q: A creates P and Q, and Q becomes a root; B finds P and
                    // stops.
                    var groupRow = GetGroupRow(parentObject, isLastGroupRowInSubTree);
                    rowsPerRowObject.Add(parentObject, groupRow);
                    groupRow.Children.Add(child);
                    child = groupRow;
                    parentObject = GetParent(child);
                }

                // The Contains check keeps the same root from being added twice.
                if (child != null && !roots.Contains(child))
                    roots.Add(child);
            }
            return roots;
        }

        protected IEnumerable<Row> GenerateTreeRows(IEnumerable<T> rows)
        {
            var roots = CreateGroupRows(rows, new Dictionary<MinimalDto, GroupRow>(), false);
            // Only group roots are visited, children before parents, so each parent sums children
            // whose sums are already complete.
            ForEachItemInGroupRowTreeReverse(roots.OfType<GroupRow>(), groupRow => groupRow.UpdateSums(nullSumColumnIndices));

            var result = new List<Row>();
            AddInDisplayOrder(Sort(roots), result);
            // Parent paths are updated only after the whole tree is flattened and sorted.
            foreach (var row in result)
                row.UpdateParentPathItems();
            return result;
        }

        private static void AddInDisplayOrder(IEnumerable<Row> rows, ICollection<Row> result)
        {
            foreach (var row in rows)
            {
                // Header rows come before their children; footer rows are added after them.
                if (!row.IsFooterSum)
                    result.Add(row);
                AddInDisplayOrder(Sort(row.Children.OfType<Row>()), result);
                if (row.IsFooterSum)
                    result.Add(row);
            }
        }

        private static IEnumerable<Row> Sort(IEnumerable<Row> rows)
        {
            // False sorts before true, so rows flagged as the last group row move to the end of
            // their level; rows are then ordered by their row object.
            return rows.OrderBy(r => (r as GroupRow)?.IsLastGroupRowInSubTree == true)
                .ThenBy(r => r.RowObject, Comparer<MinimalDto>.Create(CompareRowObjects));
        }

        private static int CompareRowObjects(MinimalDto x, MinimalDto y)
        {
            if (x == null || y == null)
                return x == y ? 0 : x == null ? 1 : -1;
            return x is IComparable comparable ? comparable.CompareTo(y) : 0;
        }

        /// <summary>
        /// Visits the group rows of the trees children first, so a parent sees summed children.
        /// </summary>
        protected static void ForEachItemInGroupRowTreeReverse(IEnumerable<GroupRow> groupRows, Action<GroupRow> action)
        {
            foreach (var groupRow in groupRows)
            {
                ForEachItemInGroupRowTreeReverse(groupRow.Children.OfType<GroupRow>(), action);
                action(groupRow);
            }
        }
    }
}
