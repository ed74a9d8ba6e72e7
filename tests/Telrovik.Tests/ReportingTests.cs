using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Principal;
using CrystalDecisions.Shared;
using Telrovik.Reporting;
using System.Threading;
using Telrovik.Utils;
using Xunit;

// Needs a ProjectReference to 011_Reporting/Telrovik.Reporting.csproj (it brings ReportCreator.exe of 022,
// CrystalDecisions.dll and Telrovik.Utils.dll into the test's bin folder, which is PathUtils.BinDirectory) and
// MONO_IOMAP=all (as .ci/run sets it): the report path Reports/Rechnung\Umsatz.rpt keeps the backslash of
// GetReportPath. "Telrovik.ReportCreator" (022's namespace) hides the class name inside namespace Telrovik.*,
// so the class is named in full.
namespace Telrovik.Tests
{
	public class ReportingTests
	{
		[Fact]
		public void CreateReport_RunsReportCreatorOnTheDataSetAndReturnsTheOutput()
		{
			// Templates live below bin\Reports; the dotted report name "Rechnung.Umsatz" is the file Reports\Rechnung\Umsatz.rpt.
			string reports = Path.Combine(PathUtils.BinDirectory, "Reports");
			Directory.CreateDirectory(Path.Combine(reports, "Rechnung"));
			File.WriteAllText(Path.Combine(reports, "Rechnung", "Umsatz.rpt"),
				"<report title=\"Umsatz\"><parameter name=\"Jahr\" kind=\"NumberParameter\"/><parameter name=\"Bemerkung\" kind=\"StringParameter\"/></report>");
			var metadata = new DataTable("Metadaten");
			metadata.Columns.Add("PersonId", typeof(int));
			metadata.Columns.Add("Persongroup");
			metadata.Columns.Add("Kammername");
			metadata.Columns.Add("Logo", typeof(byte[]));
			var rechnung = new DataTable("Rechnung");
			rechnung.Columns.Add("Nummer");
			rechnung.Columns.Add("Betrag", typeof(decimal));
			rechnung.Rows.Add("R-4711", 119.5m);
			var dataSet = new DataSet();
			dataSet.Tables.Add(metadata);
			dataSet.Tables.Add(rechnung);
			// SleepDelay keeps the helper running past CreateReport's first one-second wait, so the session check runs too.
			var parameters = new Dictionary<string, object> { ["Jahr"] = 2024, ["Bemerkung"] = "mit \"Zitat\"", ["SleepDelay"] = 1500 };

			// The session check asks the user of the thread's principal, as the service host sets it.
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("test"), new string[0]);
			try
			{
				using (ReportOutput output = Telrovik.Reporting.ReportCreator.CreateReport("Rechnung.Umsatz", ExportFormatType.PortableDocFormat, (4711, "Controlling"), parameters, dataSet))
				{
					string text;
					using (var reader = new StreamReader(output.Export()))
					{
						text = reader.ReadToEnd();
					}

					Assert.Contains("Umsatz.rpt", text);
					Assert.Contains("Format: PortableDocFormat", text);
					Assert.Contains("Parameter Jahr = 2024", text);
					Assert.Contains("Parameter Bemerkung = mit \"Zitat\"", text);
					Assert.Contains("R-4711\t119.5", text);
					// The metadata row that CreateReport writes into the data set before handing it on.
					Assert.Contains("4711\tControlling\tKammer", text);
				}
			}
			finally
			{
				Directory.Delete(reports, true);
			}
		}
	}
}
