/*
 * Carries what a planning overview needs in one payload: the master-data lists, the system year,
 * permission flags for setting plan states and applying bookings or opening balances, the
 * available target bases, the last import time, the parents and the computed columns.
 */
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using System;
using System.Collections.Generic;

namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen
{
  [EntityDisplay("Planungsübersicht", "Planungsübersichten", Gender.Female, IconColorHex = "#5A0033")]
  public class PlanungSumsCollection
  {
    public IEnumerable<ControllingKostenartListDto> ControllingKostenarts { get; set; }
    public IEnumerable<KostenartListBaseDto> Kostenarts { get; set; }
    public IEnumerable<KostenstelleListBaseDto> Kostenstelles { get; set; }
    public IEnumerable<KostenträgerListBaseDto> Kostenträgers { get; set; }
    public IEnumerable<ProjektListBaseDto> Projekts { get; set; }
    public int SystemYear { get; set; }
    public bool CanSetPlanstand { get; set; }
    public bool CanApplyBuchungen { get; set; }
    public bool CanApplyAnfangsbestände { get; set; }
    public IEnumerable<BasisDto> AvailableTargets { get; set; }
    /// <summary>
    /// Unlike ControllingColumnDefinition.LastImportDate this is not nullable, so callers cannot
    /// test it against null.
    /// </summary>
    public DateTime LastImport { get; set; }
    public IEnumerable<MinimalDto> Parents { get; set; }
    public IEnumerable<ControllingColumn> Columns { get; set; }
    public BasisDto.BasisType[] FrozenBasisTypes { get; set; }
  }
}
