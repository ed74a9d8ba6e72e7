/*
 * Extends IHeaderedViewModel with the read-only text, sums and filter descriptions that a printed
 * Buchung list shows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Print;
using Microsoft.Win32;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
    internal interface IBuchungListPrintViewModel : IHeaderedViewModel
    {
        string Subtitle { get; }
        /// <summary>
        /// Both sums are nullable, so an implementer can report no value instead of zero.
        /// </summary>
        decimal? HeaderSum { get; }
        decimal? HeaderSumZeitraum { get; }
        /// <summary>
        /// FilterBaseObjects is a single string, while FilterTags is a sequence with one entry per
        /// tag.
        /// </summary>
        string FilterBaseObjects { get; }
        IEnumerable<string> FilterTags { get; }
    }
}
