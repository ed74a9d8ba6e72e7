/*
 * Defines a pivot table row that wraps a business object list DTO with its column values, shows
 * that DTO as its row object, has no URI and returns a default row id.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;

using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;

using System;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Pivot
{
    class PivotRow : Row
    {
        public PivotRow(BusinessBaseObjectListDto dto, RowColumnValue[] rowColumnValues) : base(dto, rowColumnValues, null)
        {
        }

        public override MinimalDto RowObject => (BusinessBaseObjectListDto)Object;

        public override Uri RowObjectUri => null;

        public override RowId GetRowId() => new RowId();
    }
}
