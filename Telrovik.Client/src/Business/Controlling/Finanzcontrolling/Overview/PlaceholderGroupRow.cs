/*
 * Header group row built from a placeholder list entry, with no second base argument.
 */
using System;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Business.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    internal class PlaceholderGroupRow : GroupRow
    {
        public PlaceholderGroupRow(PlaceholderBusinessBaseObjectListDto dto, RowColumnValue[] columnValues, Uri[] columnValueUris) : base(dto, null, columnValues, columnValueUris, GroupRowPosition.Header)
        {

        }

        public override bool Equals(object obj)
        {
            return obj is PlaceholderGroupRow && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Every placeholder group row returns the same hash, so the hash never separates them;
            // base.Equals makes the final decision.
            return 624022166;
        }
    }
}
