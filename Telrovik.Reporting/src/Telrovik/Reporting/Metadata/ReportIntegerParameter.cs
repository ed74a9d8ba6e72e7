using System;
using CrystalDecisions.CrystalReports.Engine;

namespace Telrovik.Reporting.Metadata {
  /// <summary>An integer parameter control.</summary>
  public class ReportIntegerParameter : ReportParameter<Int32> {
    /// <summary>
    /// For internal use only: Creates a new instance of <see cref="T:Telrovik.Reporting.Metadata.ReportIntegerParameter" />.
    /// </summary>
    /// <param name="definition">A <see cref="T:CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinition" />.</param>
    internal ReportIntegerParameter(ParameterFieldDefinition definition)
      : base(definition) { }


    /// <summary>Casts to int from double or decimal.</summary>
    /// <exception cref="InvalidCastException">Thrown if casting to int failed. </exception>
    /// <param name="value">int? value.</param>
    /// <returns>System.Int32.</returns>
    protected override Int32 Unbox(object value) {
      // Number values arrive as double or decimal, and the cast truncates toward zero: 2.9 gives 2
      // and -2.9 gives -2. Decimal values outside the Int32 range throw OverflowException. Any
      // other type goes to the base cast.
      switch (value) {
        case double d:
          return (int)d;
        case decimal d:
          return (int)d;
        default:
          return base.Unbox(value);
      }
    }
  }
}
