/*
 * Describes a planning-sum request: filter objects for master data, the grouping to apply, a
 * balance-group filter and the column definitions to compute.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;


namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen
{
  /// <summary>
  /// NotMapped keeps the query out of Entity Framework table mapping.
  /// </summary>
  [NotMapped]
  public class PlanungSumsQuery
  {
    public KostenartListBaseDto Kostenart { get; set; }
    public KostenstelleListBaseDto Kostenstelle { get; set; }
    public KostenträgerListBaseDto Kostenträger { get; set; }
    public LeistungsgruppeListDto Leistungsgruppe { get; set; }
    public LeistungstypDto Leistungstyp { get; set; }
    public ProjektListBaseDto Projekt { get; set; }
    public BusinessBaseControllingGroupType GroupType { get; set; }
    public BusinessBaseControllingBilanzgruppeFilter BilanzgruppeFilter { get; set; }
    public IEnumerable<ControllingColumnDefinitionBase> ColumnDefinitions { get; set; }
  }

  /// <summary>
  /// Numeric values are not in declaration order (Kontengruppe is 6 but listed before 5), so stored
  /// or transmitted values depend on these numbers, and renumbering would change their meaning.
  /// </summary>
  public enum BusinessBaseControllingGroupType
  {
    [System.ComponentModel.DataAnnotations.Display(Name = "(keine)")]
    None = 0,
    Bilanzposition = 1,
    Finanzposition = 2,
    Kontengruppe = 6,
    Kostenstelle = 3,
    Kostenträger = 4,
    Projekt = 5,
    Leistungstyp = 7,
    Leistungsgruppe = 8,
    Kostenart = 9,
    Gesamtsumme = 10
  }
}
