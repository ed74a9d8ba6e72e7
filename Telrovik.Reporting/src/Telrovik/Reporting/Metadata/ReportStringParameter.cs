using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace Telrovik.Reporting.Metadata {
  /// <summary>A string parameter control.</summary>
  public class ReportStringParameter : ReportParameter<string> {
    /// <summary>
    /// For internal use only: Creates a new instance of <see cref="T:Telrovik.Reporting.Metadata.ReportStringParameter" />.
    /// </summary>
    /// <param name="definition">A <see cref="T:CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinition" />.</param>
    internal ReportStringParameter(ParameterFieldDefinition definition)
      : base(definition) { }
  }
}
