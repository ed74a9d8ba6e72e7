/*
 * Records the RowIds of expandable rows that are collapsed, then later collapses any row whose
 * RowId is in that set, so the state carries over to newly built row objects; rows not in the set
 * are left unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;

internal static class ControllingTreeExpandedStates
{
	public static HashSet<RowId> GetCollapsedRowIds(IEnumerable<Row> treeRows)
	{
		return new HashSet<RowId>(treeRows.Where(row => !row.IsExpanded && row.IsExpandable).Select(row => row.GetRowId()));
	}

	public static void RestoreCollapsedRowIds(IEnumerable<Row> treeRows, HashSet<RowId> collapsedRowIds)
	{
		if(!collapsedRowIds.Any())
			return;

		foreach(var row in treeRows)
			if(collapsedRowIds.Contains(row.GetRowId()))
				row.IsExpanded = false;
	}
}
