/*
 * Saves and restores which tree rows are collapsed, keyed by RowId so that the state survives a
 * rebuild of the row objects. GetCollapsedRowIds records the expandable rows that are not
 * expanded. RestoreCollapsedRowIds later collapses the rows whose id is in that set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
	internal static class ControllingTreeExpandedStates
	{
		public static HashSet<RowId> GetCollapsedRowIds(IEnumerable<Row> treeRows)
		{
			if (treeRows == null)
				return new HashSet<RowId>();

			return new HashSet<RowId>(
				treeRows
					.Where(row => !row.IsExpanded && row.IsExpandable)
					.Select(row => row.GetRowId()));
		}

		public static void RestoreCollapsedRowIds(IEnumerable<Row> treeRows, HashSet<RowId> collapsedRowIds)
		{
			if (!collapsedRowIds.Any())
				return;

			foreach (var row in treeRows)
			{
				if (!collapsedRowIds.Contains(row.GetRowId()))
					continue;

				// Balance positions with a footer sum are left as they are, even when they were
				// recorded as collapsed.
				if (row.Object is BilanzpositionListBaseDto
				    {
					    HasFooterSum: true
				    })
					continue;

				row.IsExpanded = false;
			}
		}
	}
}
