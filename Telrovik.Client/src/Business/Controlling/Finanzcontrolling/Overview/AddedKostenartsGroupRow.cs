/*
 * Marks a placeholder group row as unable to hold Kapazitäten, passing its DTO, column values and
 * URIs unchanged to PlaceholderGroupRow.
 */
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Business.Extensions;
using System;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    class AddedKostenartsGroupRow : PlaceholderGroupRow, ICannotHaveKapazitäten
    {
        public AddedKostenartsGroupRow(PlaceholderBusinessBaseObjectListDto dto, RowColumnValue[] columnValues, Uri[] columnValueUris) : base(dto, columnValues, columnValueUris) {}
    }
}
