/*
 * Describes an overview column by id and header text, with the header formatted from a year and a
 * dictionary of extra data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    internal interface IOverviewColumn
    {
        Guid Id { get; set; }
        string Header { get; set; }

        string GetFormattedHeader(int systemYear, IDictionary<string, object> additionalData);
    }
}
