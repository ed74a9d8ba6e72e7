// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine): a report that is loaded, given a data
// source and parameter values, and exported. Nothing is rendered: an export writes the report file name, the
// format, the parameter values and the data source's tables and rows as plain text.
//
// A report file (.rpt) for this stand-in is XML:
//   <report title="" subject="" keywords="" comments="">
//     <section name="ReportHeaderSection1"/>
//     <parameter name="Jahr" kind="NumberParameter" optional="false" inUse="true" subreport=""
//                prompt="" allowEditing="true" display="Description">
//       <default value="2024" description="dieses Jahr"/>
//     </parameter>
//     <table name="Rechnung"/>
//   </report>
// kind is a ParameterValueKind name, display a DefaultValueDisplayType name; all attributes but name and kind
// may be left out (defaults as shown; subreport "" is the main report). Default values are written
// invariantly: 1.5, true, 2024-01-31T00:00:00. A table is one the report reads from its data source; as in Crystal
// Reports, exporting with a data source that lacks it fails. The export in the format CrystalReport is the report
// file with its data saved in it (<saved>, the text export); such a report, loaded, exports its saved data.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
	public class ReportDocument : ReportComponentBase
	{
		private readonly ReportDefinition reportDefinition = new ReportDefinition();
		private readonly DataDefinition dataDefinition = new DataDefinition();
		private readonly ParameterFields parameterFields = new ParameterFields();
		private readonly SummaryInfo summaryInfo = new SummaryInfo();
		private readonly List<string> tables = new List<string>();
		private DataSet dataSource;
		private XDocument source;
		private string saved;

		public string FileName { get; private set; }
		public string Name { get; private set; }
		public ReportDefinition ReportDefinition => Loaded(reportDefinition);
		public DataDefinition DataDefinition => Loaded(dataDefinition);
		public ParameterFields ParameterFields => Loaded(parameterFields);
		public SummaryInfo SummaryInfo => Loaded(summaryInfo);

		public void Load(string filename) => Read(XDocument.Load(filename), filename);

		public void SetDataSource(DataSet dataSet) => dataSource = Loaded(dataSet);

		public void SetParameterValue(string name, object val)
		{
			ParameterValues values = ParameterFields[name].CurrentValues;
			values.Clear();
			values.IsNoValue = false;
			values.Add(val as ParameterValue ?? new ParameterDiscreteValue { Value = val });
		}

		public void ExportToDisk(ExportFormatType formatType, string fileName) => File.WriteAllText(fileName, Export(formatType));

		public Stream ExportToStream(ExportFormatType formatType) => new MemoryStream(Encoding.UTF8.GetBytes(Export(formatType)));

		/// <summary>Hook for reports that load their layout on first use.</summary>
		protected virtual void EnsureLoaded() { }

		private T Loaded<T>(T value)
		{
			EnsureLoaded();
			return value;
		}

		protected void Read(XDocument document, string fileName)
		{
			FileName = fileName;
			Name = Path.GetFileNameWithoutExtension(fileName);
			source = document;
			XElement root = document.Root;
			saved = (string) root.Element("saved");
			summaryInfo.ReportTitle = (string) root.Attribute("title");
			summaryInfo.ReportSubject = (string) root.Attribute("subject");
			summaryInfo.KeywordsInReport = (string) root.Attribute("keywords");
			summaryInfo.ReportComments = (string) root.Attribute("comments");
			foreach (XElement section in root.Elements("section"))
			{
				reportDefinition.Sections.Add(new Section { Name = (string) section.Attribute("name") });
			}
			tables.AddRange(root.Elements("table").Select(t => (string) t.Attribute("name")));
			foreach (XElement parameter in root.Elements("parameter"))
			{
				var field = new ParameterField
				{
					Name = (string) parameter.Attribute("name"),
					ParameterValueType = (ParameterValueKind) Enum.Parse(typeof(ParameterValueKind), (string) parameter.Attribute("kind")),
					IsOptionalPrompt = (bool?) parameter.Attribute("optional") ?? false,
					ParameterFieldUsage2 = (bool?) parameter.Attribute("inUse") ?? true ? ParameterFieldUsage2.InUse : 0,
					ReportName = (string) parameter.Attribute("subreport") ?? string.Empty,
					PromptText = (string) parameter.Attribute("prompt"),
					EnableAllowEditingDefaultValue = (bool?) parameter.Attribute("allowEditing") ?? true,
					DefaultValueDisplayType = (DefaultValueDisplayType) Enum.Parse(typeof(DefaultValueDisplayType),
						(string) parameter.Attribute("display") ?? nameof(DefaultValueDisplayType.Description)),
				};
				foreach (XElement value in parameter.Elements("default"))
				{
					field.DefaultValues.Add(new ParameterDiscreteValue
					{
						Value = ParseValue((string) value.Attribute("value"), field.ParameterValueType),
						Description = (string) value.Attribute("description")
					});
				}
				parameterFields.Add(field);
				dataDefinition.ParameterFields.Add(new ParameterFieldDefinition(field));
			}
		}

		private static object ParseValue(string value, ParameterValueKind kind)
		{
			switch (kind)
			{
				case ParameterValueKind.NumberParameter: return XmlConvert.ToDouble(value);
				case ParameterValueKind.CurrencyParameter: return XmlConvert.ToDecimal(value);
				case ParameterValueKind.BooleanParameter: return XmlConvert.ToBoolean(value);
				case ParameterValueKind.StringParameter: return value;
				default: return DateTime.Parse(value, CultureInfo.InvariantCulture);
			}
		}

		private string Export(ExportFormatType formatType)
		{
			EnsureLoaded();
			if (saved != null) { return formatType == ExportFormatType.CrystalReport ? source.ToString() : saved; }
			ParameterField missing = parameterFields.FirstOrDefault(f => string.IsNullOrEmpty(f.ReportName) && !f.IsOptionalPrompt
				&& f.ParameterFieldUsage2.HasFlag(ParameterFieldUsage2.InUse) && f.CurrentValues.Count == 0 && !f.CurrentValues.IsNoValue);
			if (missing != null) { throw new InvalidOperationException($"Missing parameter values: {missing.Name}"); }
			string missingTable = tables.FirstOrDefault(t => dataSource != null && !dataSource.Tables.Contains(t));
			if (missingTable != null) { throw new InvalidOperationException($"Database logon failed: the data source has no table {missingTable}."); }

			var text = new StringBuilder();
			text.AppendLine("Crystal Reports stand-in export");
			text.AppendLine($"Report: {Path.GetFileName(FileName)}");
			text.AppendLine($"Format: {formatType}");
			foreach (ParameterField field in parameterFields)
			{
				string value = field.CurrentValues.IsNoValue ? "(null)"
					: field.CurrentValues.Count == 0 ? "(no value)"
					: string.Join("; ", field.CurrentValues.OfType<ParameterDiscreteValue>().Select(v => Format(v.Value)));
				string report = string.IsNullOrEmpty(field.ReportName) ? "" : field.ReportName + "/";
				text.AppendLine($"Parameter {report}{field.Name} = {value}");
			}
			if (dataSource != null)
			{
				foreach (DataTable table in dataSource.Tables)
				{
					text.AppendLine($"Table {table.TableName} ({table.Rows.Count} rows)");
					text.AppendLine(string.Join("\t", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
					foreach (DataRow row in table.Rows) { text.AppendLine(string.Join("\t", row.ItemArray.Select(Format))); }
				}
			}
			if (formatType == ExportFormatType.CrystalReport)
			{
				var report = new XDocument(source);
				report.Root.SetElementValue("saved", text.ToString());
				return report.ToString();
			}
			return text.ToString();
		}

		private static string Format(object value)
		{
			switch (value)
			{
				case null:
				case DBNull _:
					return string.Empty;
				case byte[] bytes:
					return $"({bytes.Length} bytes)";
				case DateTime date:
					return date.ToString("s");
				default:
					return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}
	}
}
