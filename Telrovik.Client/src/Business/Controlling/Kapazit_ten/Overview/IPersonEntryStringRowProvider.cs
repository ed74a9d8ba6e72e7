/*
 * Turns a PersonEntry into a row of strings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    internal interface IPersonEntryStringRowProvider
    {
        /// <summary>
        /// The caller supplies convert, which maps each decimal to its text, so the caller decides
        /// how every number is written.
        /// </summary>
        IEnumerable<string> ProvideStringRow(PersonEntry entry, Func<decimal, string> convert);
    }
}
