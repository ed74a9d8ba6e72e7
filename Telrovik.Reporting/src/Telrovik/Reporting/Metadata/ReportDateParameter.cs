using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System;

namespace Telrovik.Reporting.Metadata {
  /// <summary>A date parameter control.</summary>
  public class ReportDateParameter : ReportParameter<DateTime> {
    /// <summary>
    /// For internal use only: Creates a new instance of <see cref="T:Telrovik.Reporting.Metadata.ReportDateParameter" />.
    /// </summary>
    /// <param name="definition">A <see cref="T:CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinition" />.</param>
    internal ReportDateParameter(ParameterFieldDefinition definition)
      : base(definition) { }
  }
}
