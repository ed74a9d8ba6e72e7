/*
 * Command-line entry point that renders a Crystal Reports file to disk. It checks four positional
 * arguments (report file, XML data file or "-nodata", export format name, output path), loads the
 * report, optionally binds an XML DataSet as data source, then passes the remaining arguments to
 * ParameterReader to read and apply. A "SleepDelay" argument pauses before export. Validation,
 * data and parameter failures print a message and return -1, while success returns 0.
 */
using System;
using System.Data;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Telrovik.Utils;
using Exception = System.Exception;
using Thread = System.Threading.Thread;

namespace Telrovik.ReportCreator
{
	internal class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 4)
			{
				Console.WriteLine($"Parameter: <Berichtsdatei> <Datenquelle> <Ausgabeformat> <Ausgabedatei>" +
						$"\r\n\r\nVerfügbare Ausgabeformate:");
				foreach (string format in Enum.GetNames(typeof(ExportFormatType))) { Console.WriteLine("\t" + format); }
				return -1; // -1 Parameterfehler
			}
			// "-nodata" skips both the existence check and DataSet loading for the second
			// argument.
			bool needsData = args[1] != "-nodata";
			if (!FileExists(args[0]) ||
			    needsData && !FileExists(args[1]) ||
			    !TryParseExportFormatType(args[2], out ExportFormatType exportFormat)) { return -1; }
			// Enum.Parse also accepts numeric or comma-combined text; IsDefined on the raw string
			// admits only exact single format names.
			if (!Enum.IsDefined(typeof(ExportFormatType), args[2]))
			{
				Console.Error.WriteLine($"{args[2]} ist kein gültiger Wert von ExportFormatType.");
				return -1; // -1 ParameterFehler
			}
			// GetFullPath resolves a bare file name against the working directory so its folder
			// can be checked.
			if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(args[3]))))
			{
				Console.Error.WriteLine("Das Verzeichnis für die Ausgabedatei existiert nicht.");
				return -1; // -1 Parameterfehler
			}

			ReportDocument reportDocument = new ReportDocument();
			reportDocument.Load(args[0]);

			if (needsData)
			{
				DataSet ds = new DataSet();
				// XML File mit DataSet einladen
				try { ds.ReadXml(args[1]); }
				catch (Exception e)
				{
					Console.WriteLine("Fehler beim Lesen der XML-Datei");
					Console.WriteLine(e.GetMostInnerException());
					return -1;
				}
				reportDocument.SetDataSource(ds);
			}

			var parameterReader = new ParameterReader();
			try
			{
				// Index 4 is the first argument after the positional ones.
				parameterReader.ReadParameters(args, 4);
				parameterReader.ApplyParameters(reportDocument);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return -1;
			}

			// SleepDelay is read from the dictionary directly; ApplyParameters only uses it if the
			// report declares such a field.
			if (parameterReader.ContainsParameter("SleepDelay"))
			{
				// Thread.Sleep takes the value as milliseconds.
				Thread.Sleep((int) parameterReader.GetParameterValue("SleepDelay", ParameterValueKind.NumberParameter));
			}

			reportDocument.ExportToDisk(exportFormat, args[3]);

			return 0; // kein Fehler
		}

		private static bool FileExists(string path)
		{
			if (!File.Exists(path))
			{
				Console.Error.WriteLine($"Die Datei {path} existiert nicht.");
				return false;
			}
			return true;
		}

		private static bool TryParseExportFormatType(string value, out ExportFormatType exportFormatType)
		{
			try
			{
				// Case-sensitive parse; on failure the text is reported and NoFormat is returned
				// through the out value.
				exportFormatType = (ExportFormatType) Enum.Parse(typeof(ExportFormatType), value, false);
				return true;
			}
			catch (ArgumentException)
			{
				Console.Error.WriteLine($"\"{value}\" ist kein gültiges Ausgabeformat.");
				exportFormatType = ExportFormatType.NoFormat;
				return false;
			}
		}
	}
}
