using System;
using CrystalDecisions.Shared;

namespace Telrovik.Reporting.Metadata {
  /// <summary>A boolean parameter control.</summary>
  public class ReportBoolParameter : ReportParameter<Boolean> {
    /// <summary>
    /// For internal use only: Creates a new instance of <see cref="T:Telrovik.Reporting.Metadata.ReportBoolParameter" />.
    /// </summary>
    /// <param name="definition">A <see cref="T:CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinition" />.</param>
    internal ReportBoolParameter(CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinition definition)
      : base(definition) { }
  }
}
