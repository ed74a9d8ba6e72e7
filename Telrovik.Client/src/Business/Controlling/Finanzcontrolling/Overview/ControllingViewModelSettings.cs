/*
 * Holds the stored view settings of the controlling overview and gives them value equality
 * together with the base settings. Equals compares the base settings, the column, delta and
 * collapsed-row lists, both flags and both print titles; GetHashCode folds the same properties
 * into one number.
 */
using System.Collections.Generic;
using System.Linq;

using Telrovik.Client.Business.Controlling.Finanzcontrolling.DeltaColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.RowSumColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Settings.ViewModelSettings;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
	public class ControllingViewModelSettings : ViewModelSettings
	{
		#region properties

		public bool IsThousand { get; set; }

		public bool IsNullSaldoHidden { get; set; }

		/// <summary>
		/// The list properties are read-only, so callers fill the existing list instead of
		/// replacing it.
		/// </summary>
		public List<ColumnDefinitionSettingsBaseItem> ColumnDefinitionItems { get; } = new();

		public List<DeltaColumnDefinition> DeltaColumnDefinitions { get; } = new();

		public List<RowSumColumn.ColumnDefinition> SumColumnDefinitions { get; } = new();

		public List<RowId> CollapsedRowIds { get; } = new();

		public string? PrintTitle { get; set; }
		public string? PrintTitleRight { get; set; }

        #endregion

        #region object

        public override bool Equals(object? obj)
		{
			if (obj is not ControllingViewModelSettings controllingSettings)
			{
				return false;
			}
			// Column and delta definitions must match in order; collapsed row ids are compared as
			// sets plus a count check, so order does not matter. Example: [a, b] equals [b, a].
			return base.Equals(obj)
				&& this.ColumnDefinitionItems.SequenceEqual(controllingSettings.ColumnDefinitionItems)
				&& this.DeltaColumnDefinitions.SequenceEqual(controllingSettings.DeltaColumnDefinitions)
				&& this.CollapsedRowIds.Count == controllingSettings.CollapsedRowIds.Count && new HashSet<RowId>(this.CollapsedRowIds).SetEquals(controllingSettings.CollapsedRowIds)
				&& this.IsThousand == controllingSettings.IsThousand
				&& this.IsNullSaldoHidden == controllingSettings.IsNullSaldoHidden
				&& this.PrintTitle == controllingSettings.PrintTitle
				&& this.PrintTitleRight == controllingSettings.PrintTitleRight;
		}

		public override int GetHashCode()
		{
			// Starts from a fixed seed and, for each property, multiplies the running value by a
			// fixed factor and adds that property's hash, so the order of these lines changes the
			// result.
			int hashCode = -444956000;
			hashCode = hashCode * -1521134295 + base.GetHashCode();
			hashCode = hashCode * -1521134295 + EqualityComparer<List<ColumnDefinitionSettingsBaseItem>>.Default.GetHashCode(this.ColumnDefinitionItems);
			hashCode = hashCode * -1521134295 + EqualityComparer<List<DeltaColumnDefinition>>.Default.GetHashCode(this.DeltaColumnDefinitions);
			hashCode = hashCode * -1521134295 + EqualityComparer<List<RowId>>.Default.GetHashCode(this.CollapsedRowIds);
			hashCode = hashCode * -1521134295 + this.IsThousand.GetHashCode();
			hashCode = hashCode * -1521134295 + this.IsNullSaldoHidden.GetHashCode();
			hashCode = hashCode * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(this.PrintTitle);
			hashCode = hashCode * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(this.PrintTitleRight);
			return hashCode;
		}

        #endregion
    }
}
