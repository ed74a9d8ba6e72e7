/*
 * Tests the ReportCreator program and its ParameterReader against report files that are small XML
 * documents listing parameters with a name, a kind, an optional flag and defaults. The tests call
 * Main with a report path, a data file written by DataSet.WriteXml with its schema, an export
 * format, an output path and name/value pairs. ParameterReader reads such pairs from an argument
 * array, and ApplyParameters then puts them onto a loaded ReportDocument.
 */
using System;
using System.Data;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Telrovik.ReportCreator;
using Xunit;

namespace Telrovik.Tests
{
	public class ReportCreatorTests
	{
		[Fact]
		public void Main_WritesOutputFromDataAndParameters()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			string report = Path.Combine(dir, "Umsatz.rpt"), data = Path.Combine(dir, "daten.xml"), output = Path.Combine(dir, "out.pdf");
			File.WriteAllText(report, "<report><parameter name=\"Jahr\" kind=\"NumberParameter\"/></report>");
			var table = new DataTable("Rechnung");
			table.Columns.Add("Nummer");
			table.Rows.Add("R-4711");
			var dataSet = new DataSet();
			dataSet.Tables.Add(table);
			dataSet.WriteXml(data, XmlWriteMode.WriteSchema);

			// Without an output path Main returns -1. With one and the pair Jahr 2024 it returns 0
			// and writes the file that is read below.
			Assert.Equal(-1, Program.Main(new[] { report, data, "PortableDocFormat" }));
			Assert.Equal(0, Program.Main(new[] { report, data, "PortableDocFormat", output, "Jahr", "2024" }));

			string text = File.ReadAllText(output);
			Assert.Contains("Umsatz.rpt", text);
			Assert.Contains("Jahr = 2024", text);
			Assert.Contains("R-4711", text);
			Directory.Delete(dir, true);
		}

		[Fact]
		public void MinusNull_ClearsParameter()
		{
			ReportDocument report = Load("<parameter name=\"Bemerkung\" kind=\"StringParameter\"/>");
			var reader = new ParameterReader();
			// "-null" as the value of Bemerkung clears the parameter, which shows as IsNoValue
			// after ApplyParameters.
			reader.ReadParameters(new[] { "Bemerkung", "-null" }, 0);

			reader.ApplyParameters(report);

			Assert.True(report.ParameterFields["Bemerkung"].CurrentValues.IsNoValue);
		}

		[Fact]
		public void OptionalParameter_GetsFirstDefaultElseZeroOrEmpty()
		{
			ReportDocument report = Load(
				"<parameter name=\"Stufe\" kind=\"NumberParameter\" optional=\"true\"><default value=\"3\"/><default value=\"5\"/></parameter>" +
				"<parameter name=\"Anzahl\" kind=\"NumberParameter\" optional=\"true\"/>" +
				"<parameter name=\"Text\" kind=\"StringParameter\" optional=\"true\"/>");

			// No values are read, so every optional parameter falls back: Stufe takes its first
			// default 3 rather than 5, Anzahl without a default gets 0, and Text gets an empty
			// string.
			new ParameterReader().ApplyParameters(report);

			Assert.Equal(3.0, Value(report, "Stufe"));
			Assert.Equal(0, Value(report, "Anzahl"));
			Assert.Equal(string.Empty, Value(report, "Text"));
		}

		[Fact]
		public void OptionalDateParameter_WithoutDefault_Throws()
		{
			// Unlike numbers and strings, an optional date without a default gets no fallback
			// value, so ApplyParameters throws InvalidOperationException.
			ReportDocument report = Load("<parameter name=\"Stichtag\" kind=\"DateParameter\" optional=\"true\"/>");

			Assert.Throws<InvalidOperationException>(() => new ParameterReader().ApplyParameters(report));
		}

		[Fact]
		public void WrongValueKind_ThrowsWithParameterName()
		{
			ReportDocument report = Load("<parameter name=\"Jahr\" kind=\"NumberParameter\"/>");
			var reader = new ParameterReader();
			// "zwanzig" cannot be read as a number; the resulting ArgumentException names the
			// parameter through ParamName.
			reader.ReadParameters(new[] { "Jahr", "zwanzig" }, 0);

			var e = Assert.Throws<ArgumentException>(() => reader.ApplyParameters(report));

			Assert.Equal("Jahr", e.ParamName);
		}

		/// <summary>
		/// The file is deleted right after Load, so the returned document must already hold
		/// everything it read from the file.
		/// </summary>
		private static ReportDocument Load(string parameters)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "<report>" + parameters + "</report>");
			var report = new ReportDocument();
			report.Load(path);
			File.Delete(path);
			return report;
		}

		/// <summary>
		/// Reads the first current value of the named parameter as a discrete value.
		/// </summary>
		private static object Value(ReportDocument report, string name) =>
			((ParameterDiscreteValue) report.ParameterFields[name].CurrentValues[0]).Value;
	}
}
