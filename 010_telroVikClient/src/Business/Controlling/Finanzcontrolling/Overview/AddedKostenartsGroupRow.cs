using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Business.Controlling.Klostock;
using Telrovik.Client.Business.Extensions;
using Telrovik.Client.Win.Business.Plan;
using Telrovik.Client.Win.Business.Plan.Ebe;
using Telrovik.Client.Win.Business.Plan.Fertigung;
using Telrovik.Client.Win.Business.Plan.Versand;
using Telrovik.Services.Translation;
using Telrovik.World;
using System;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Group row for added Kostenarten; marking it ICannotHaveKapazitäten records that such rows
    /// never carry capacities.
    /// </summary>
    class AddedKostenartsGroupRow : PlaceholderGroupRow, ICannotHaveKapazitäten
    {
        public AddedKostenartsGroupRow(PlaceholderBusinessBaseObjectListDto dto, RowColumnValue[] columnValues, Uri[] columnValueUris) : base(dto, columnValues, columnValueUris) {}
    }
}
