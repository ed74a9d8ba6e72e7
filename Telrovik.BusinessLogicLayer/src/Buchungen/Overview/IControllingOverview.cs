using System.Collections.Generic;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;

namespace Telrovik.BusinessLogicLayer.Buchungen.Overview
{
    internal interface IControllingOverview
    {
        /// <summary>
        /// Computes and returns key figures for controlling overview.
        /// </summary>
        IEnumerable<ControllingColumnValue> GetSums<T>(System.Linq.IQueryable<T> buchungen)
            where T : Buchung, new();
    }
}
