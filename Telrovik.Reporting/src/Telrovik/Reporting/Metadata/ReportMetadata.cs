using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telrovik.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace Telrovik.Reporting.Metadata {
  /// <summary>Describes a report. Can be converted to a report parameters form.</summary>
  public class ReportMetadata {

    /// <summary>For internal use only: Creates a new instance of <see cref="T:Telrovik.Reporting.Metadata.ReportMetadata" />.</summary>
    /// <param name="name"> Name of the rpt/source file.</param>
    /// <param name="reportDocument"> Source of more meta information.</param>
    internal ReportMetadata(String name, ReportDocument reportDocument) {
      Name = name;
      Title = reportDocument.SummaryInfo.ReportTitle;

      // Without a title in the summary, the title comes from the file name. For example,
      // "_All_Umsatz.rpt" becomes "Umsatz" because the "_" is stripped before the "All_" check.
      if (String.IsNullOrWhiteSpace(Title)) {
        var title = Path.GetFileNameWithoutExtension(reportDocument.FileName);
        if (title.StartsWith("_"))
          title = title.Substring(1);
        if (title.StartsWith("All_"))
          title = title.Substring(4);
        Title = title;
      }
      var functionString = reportDocument.SummaryInfo.KeywordsInReport;
      // A null or empty keyword field means no function is required.
      RequiredFunction = string.IsNullOrEmpty(functionString) ? (Function?)null : Functions.GetFunction(functionString);
      // Enum.TryParse also accepts numeric strings. If parsing fails, RequiredModule keeps the
      // enum's default value.
      if (Enum.TryParse(reportDocument.SummaryInfo.ReportSubject, out LicenseModule module))
        RequiredModule = module;

      Comment = reportDocument.SummaryInfo.ReportComments;

      // Keeps only parameters with an empty ReportName, which are the main report's parameters;
      // subreport parameters are excluded.
      var parameterFields = reportDocument.DataDefinition.ParameterFields.OfType<ParameterFieldDefinition>()
        .Where(p => String.IsNullOrEmpty(p.ReportName));
      // ToArray runs the lazy factory right away, so unsupported parameter types throw here in the
      // constructor and not later.
      Parameters = ReportParameter.Factory(parameterFields).ToArray();
    }


    /// <summary>Gets the name.</summary>
    /// <value>The name.</value>
    public String Name { get; }


    /// <summary>Gets the title.</summary>
    /// <value>The title.</value>
    public String Title { get; }

    /// <summary>Gets the comment.</summary>
    /// <value>The comment.</value>
    public String Comment { get; }


    /// <summary>Gets the required function.</summary>
    /// <value>The required function.</value>
    public Function? RequiredFunction { get; }


    /// <summary>Gets or sets the required module.</summary>
    /// <value>The required module.</value>
    public LicenseModule RequiredModule { get; set; }


    /// <summary>Gets the parameters.</summary>
    /// <value>The parameters.</value>
    public IEnumerable<ReportParameter> Parameters { get; }
  }
}
