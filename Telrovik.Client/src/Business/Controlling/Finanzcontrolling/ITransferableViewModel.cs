/*
 * Describes, through getters only, the selection a Finanzcontrolling view model exposes: the
 * current Kostenart, Kostenstelle, Kostenträger and Projekt, a From–Until period and whether
 * figures are forecast.
 */
using System;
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
    /// <summary>
    /// Every member is a getter, so consumers can take the selection over but cannot change it
    /// through this interface.
    /// </summary>
    internal interface ITransferableViewModel
    {
        KostenartListDto CurrentKostenart { get; }
        KostenstelleListBaseDto CurrentKostenstelle { get; }
        KostenträgerListBaseDto CurrentKostenträger { get; }
        ProjektListBaseDto CurrentProjekt { get; }
        /// <summary>
        /// Nothing in the interface ties From to Until; any ordering between them is left to the
        /// implementer.
        /// </summary>
        DateTime From { get; }
        DateTime Until { get; }
        bool IsForecast { get; }
        /// <summary>
        /// Carries the selected objects, period and forecast flag so another view can take them
        /// over.
        /// </summary>
        PlanungsbuchungListDto PlanungsbuchungListDto { get; }
    }
}
