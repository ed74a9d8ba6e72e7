using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Principal;
using CrystalDecisions.Shared;
using Telrovik.BusinessLogicLayer.Reporting;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.Reporting;
using Telrovik.Reporting.Reports.Rechnung;
using Telrovik.ReportingDataSource.Transformers;
using System.Threading;
using Telrovik.Utils;
using Xunit;

// Needs a ProjectReference to Telrovik.Reporting/Telrovik.Reporting.csproj (it brings ReportCreator.exe of Telrovik.ReportCreator,
// CrystalDecisions.dll and Telrovik.Utils.dll into the test's bin folder, which is PathUtils.BinDirectory).
// "Telrovik.ReportCreator" (Telrovik.ReportCreator's namespace) hides the class name inside namespace Telrovik.*, so the class is
// named in full.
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

		/// <summary>
		/// What RechnungManager.ArchiveRechnungslauf does after a FiBu transfer: the report RechnungslaufBericht, laid out
		/// by the template embedded in Telrovik.Reporting, exported from the data set Rechnungslauf.
		/// </summary>
		[Fact]
		public void CreateReportToDisk_ExportsRechnungslaufBerichtFromItsEmbeddedTemplate()
		{
			var rechnungslauf = new Rechnungslauf();
			rechnungslauf.Tables["Rechnung"].Rows.Add(4711, 119.5m);
			string path = Path.GetTempFileName();
			try
			{
				Telrovik.Reporting.ReportCreator.CreateReportToDisk<RechnungslaufBericht>(rechnungslauf, path);

				string text = File.ReadAllText(path);
				Assert.Contains("Report: RechnungslaufBericht.rpt", text);
				Assert.Contains("Table Rechnung (1 rows)", text);
				Assert.Contains("4711\t119.5", text);
			}
			finally
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// A report table grouped by the year of its period (a date column that allows no nulls) and by name: the
		/// shorter inner group of the year is padded with a flagged row that carries its keys.
		/// </summary>
		[Fact]
		public void FillDataSetTransformer_PadsGroupsOfTheYearOfADateColumn()
		{
			var table = new DataTable("Planung");
			table.Columns.Add("Id", typeof(int));
			table.Columns.Add(new DataColumn("Periode", typeof(DateTime)) { AllowDBNull = false });
			table.Columns.Add("Name");
			table.Columns.Add("Leer", typeof(bool));
			table.PrimaryKey = new[] { table.Columns["Id"] };
			table.Rows.Add(1, new DateTime(2024, 1, 1), "A", false);
			table.Rows.Add(2, new DateTime(2024, 2, 1), "A", false);
			table.Rows.Add(3, new DateTime(2024, 1, 1), "B", false);

			new FillDataSetTransformer("Leer", new[] { "Periode.Year" }, new[] { "Name" }).Transform(table, new Dictionary<string, object>());

			Assert.Equal(4, table.Rows.Count);
			var padding = table.Rows.Find(4);
			Assert.Equal("B", padding["Name"]);
			Assert.Equal(new DateTime(2024, 1, 1), padding["Periode"]);
			Assert.Equal(true, padding["Leer"]);
		}

		/// <summary>
		/// The client's report menu through ReportManager on PostgreSQL: a template below bin/Reports/_TreeMenu is listed
		/// under its dotted name, and that name runs it; the table of the data source definition beside it (.xsd) is read
		/// by SQL with the report's parameter; a definition that names only the entity type of its data set fills that
		/// type's table. Run by CoreContextTests on its fresh database, where the admin person, the
		/// groups "Einkauf", "Vertrieb" and the tags "Bau 2", "Büro", "Büro 2", "Reise", "Werkstatt" exist.
		/// </summary>
		internal static void ReportManager_ListsAndRunsReportWithSqlTable()
		{
			string reports = Path.Combine(PathUtils.BinDirectory, "Reports"), treeMenu = Path.Combine(reports, "_TreeMenu");
			Directory.CreateDirectory(treeMenu);
			File.WriteAllText(Path.Combine(treeMenu, "Tagliste.rpt"),
				"<report title=\"Tags\"><parameter name=\"Muster\" kind=\"StringParameter\"/><table name=\"Tags\"/></report>");
			File.WriteAllText(Path.Combine(treeMenu, "Tagliste.xsd"),
				"<xs:schema id=\"Tagliste\" xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" xmlns:msdata=\"urn:schemas-microsoft-com:xml-msdata\" xmlns:msprop=\"urn:schemas-microsoft-com:xml-msprop\">"
				+ "<xs:element name=\"Tagliste\" msdata:IsDataSet=\"true\"><xs:complexType><xs:choice minOccurs=\"0\" maxOccurs=\"unbounded\">"
				+ "<xs:element name=\"Tags\" msprop:SqlQuery=\"SELECT &quot;Id&quot;, &quot;Name&quot; FROM &quot;Tags&quot; WHERE &quot;Name&quot; LIKE @Muster ORDER BY &quot;Name&quot;\">"
				+ "<xs:complexType><xs:sequence><xs:element name=\"Id\" type=\"xs:int\"/><xs:element name=\"Name\" type=\"xs:string\" minOccurs=\"0\"/></xs:sequence></xs:complexType></xs:element>"
				+ "</xs:choice></xs:complexType><xs:unique name=\"Key1\" msdata:PrimaryKey=\"true\"><xs:selector xpath=\".//Tags\"/><xs:field xpath=\"Id\"/></xs:unique></xs:element></xs:schema>");
			// The data set names the entity type of its base table; the table of that type comes after the metadata.
			File.WriteAllText(Path.Combine(treeMenu, "Gruppen.rpt"), "<report title=\"Gruppen\"><table name=\"Group\"/></report>");
			File.WriteAllText(Path.Combine(treeMenu, "Gruppen.xsd"),
				"<xs:schema id=\"Gruppen\" xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" xmlns:msdata=\"urn:schemas-microsoft-com:xml-msdata\" xmlns:msprop=\"urn:schemas-microsoft-com:xml-msprop\">"
				+ "<xs:element name=\"Gruppen\" msdata:IsDataSet=\"true\" msprop:BaseType=\"Telrovik.DataModels.Staff.Group\"><xs:complexType><xs:choice minOccurs=\"0\" maxOccurs=\"unbounded\">"
				+ "<xs:element name=\"Metadaten\"><xs:complexType><xs:sequence><xs:element name=\"PersonId\" type=\"xs:int\" minOccurs=\"0\"/><xs:element name=\"Persongroup\" type=\"xs:string\" minOccurs=\"0\"/>"
				+ "<xs:element name=\"Kammername\" type=\"xs:string\" minOccurs=\"0\"/><xs:element name=\"Logo\" type=\"xs:base64Binary\" minOccurs=\"0\"/></xs:sequence></xs:complexType></xs:element>"
				+ "<xs:element name=\"Group\"><xs:complexType><xs:sequence><xs:element name=\"Id\" type=\"xs:int\"/><xs:element name=\"Name\" type=\"xs:string\" minOccurs=\"0\"/></xs:sequence></xs:complexType></xs:element>"
				+ "</xs:choice></xs:complexType><xs:unique name=\"Key1\" msdata:PrimaryKey=\"true\"><xs:selector xpath=\".//Group\"/><xs:field xpath=\"Id\"/></xs:unique></xs:element></xs:schema>");
			try
			{
				ReportDto report = ReportManager.Instance.GetStandaloneReports().Single(r => r.Title == "Tags");
				Assert.Equal("_TreeMenu.Tagliste", report.Name);

				var muster = new ReportStringParameterDto { Name = "Muster", Object = "B%" };
				using (var reader = new StreamReader(ReportManager.Instance.GetReportWithParameters(report.Name, ReportExportFormatType.PortableDocFormat, new ReportParameterDto[] { muster })))
				{
					string text = reader.ReadToEnd();
					Assert.Contains("Parameter Muster = B%", text);
					Assert.Matches("Table Tags \\(3 rows\\)\nId\tName\n\\d+\tBau 2\n\\d+\tBüro\n\\d+\tBüro 2\n", text.Replace("\r", ""));
				}
				using (var reader = new StreamReader(ReportManager.Instance.GetReportWithParameters("_TreeMenu.Gruppen", ReportExportFormatType.PortableDocFormat, new ReportParameterDto[0])))
					Assert.Matches("Table Group \\(\\d+ rows\\)\nId\tName\n(\\d+\t.*\n)*\\d+\tVertrieb\n", reader.ReadToEnd().Replace("\r", ""));
			}
			finally
			{
				Directory.Delete(reports, true);
			}
		}
	}
}
