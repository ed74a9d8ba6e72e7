/*
 * Builds Crystal Reports output and finds report templates in the Reports folder beside the
 * binaries. CreateReport writes an optional DataSet to a temporary XML file and runs the
 * ReportCreator.exe helper with quoted arguments. It returns the exported temp file as a
 * ReportOutputFile, which deletes the file on disposal; CreateReportToDisk instead renders
 * in-process to PDF. Template lookup maps dotted report names to .rpt paths and back, and collects
 * templates along a data model type's inheritance chain. It filters them by an All_ prefix for
 * plural use and lets underscore-prefixed twins replace their plain siblings. File lists and
 * loaded metadata are cached in static concurrent dictionaries for the whole process.
 */
using Telrovik.DataModels;
using Telrovik.Reporting.Metadata;
using Telrovik.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using Telrovik.Utils.Settings;
using Telrovik.Utils;

namespace Telrovik.Reporting
{
    public static class ReportCreator
    {
        private const string ReportBaseDirectory = "Reports";
        /// <summary>
        /// Template path lists keyed by numerus prefix plus type full name; filled lazily by
        /// GetAvailableFiles and never cleared.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IEnumerable<string>> fileListCache =
            new ConcurrentDictionary<string, IEnumerable<string>>();
        /// <summary>
        /// Parsed metadata keyed by full .rpt path; an entry stays for the process lifetime, so
        /// edits to a loaded template are not picked up.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Metadata.ReportMetadata> reportCache =
            new ConcurrentDictionary<string, Metadata.ReportMetadata>();

        /// <summary>
        /// Each read builds a new stream, which is empty when no logo.png exists; callers such as
        /// InsertMetadata take its bytes with ToArray, which ignores the stream position left at
        /// the end by Save.
        /// </summary>
        public static MemoryStream ReportLogo
        {
            get
            {
                var imageStream = new MemoryStream();
                var logoImage = GetLogoImage();

                if (logoImage != null)
                {
                    var paddedLogo = logoImage.AppendSpace(39, 4);

                    paddedLogo.Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
                }

                return imageStream;
            }
        }

        private static Image GetLogoImage()
        {
            string logoPath =
                Path.Combine(ReportDirectory, "logo.png");

            if (File.Exists(logoPath))
            {
                return Image.FromFile(logoPath);
            }

            return null;
        }

        /// <summary>
        /// Renders in-process with the generated report class T, always as PDF whatever the file
        /// name says; T is disposed even when loading or exporting throws.
        /// </summary>
        public static void CreateReportToDisk<T>(DataSet dataSource, string path)
            where T : class, new()
        {
            if (dataSource == null)
            {
                throw new ArgumentNullException(nameof(dataSource));
            }
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("message", nameof(path));
            }

            var report = new T();
            try
            {
                if (!(report is ReportDocument document))
                {
                    throw new InvalidOperationException(
                            $"Die {typeof(T).Name}-Klasse leitet nicht von ReportDocument ab." );
                }

                document.SetDataSource(dataSource);
                document.ExportToDisk(ExportFormatType.PortableDocFormat, path);
            }
            finally
            {
                (report as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Runs the out-of-process helper and talks to it only through temp files and command-line
        /// arguments. The caller owns the returned file and disposing it deletes the file. Throws
        /// OperationCanceledException when the user session ends while waiting, and ReportException
        /// when the helper exits non-zero.
        /// </summary>
        public static ReportOutputFile CreateReport( string name,
            ExportFormatType formatType, ( int PersonId, string Persongroup ) currentPerson,
            IDictionary<string, object> parameters = null, DataSet dataSource = null )
        {
            var log = new StringBuilder();
            DataReceivedEventHandler saveOutput = ( sendingProcess, outLine ) => SaveOutputLine(log, outLine);
            using ( var process = new Process() )
            {

                // Sentinel passed in place of a data file path when no DataSet is given.
                var dataSourcePath = "-nodata";
                // GetTempFileName creates an empty file at once; the helper writes the exported
                // report into it.
                var outputFilePath = Path.GetTempFileName();
                try
                {
                    if (dataSource != null)
                    {
                        // Metadata is inserted before serializing so the helper's XML contains the
                        // person and logo row.
                        InsertMetadata(dataSource, currentPerson);
                        dataSourcePath = Path.GetTempFileName();
                        dataSource?.WriteXml(dataSourcePath, XmlWriteMode.WriteSchema);
                    }

                    // Flattens each parameter into a key argument followed by a value argument,
                    // with a null value sent as -null; e.g. {"Year": 2024} adds "Year" 2024.
                    var paramList =
                        from p in parameters ?? Enumerable.Empty<KeyValuePair<string, object>>()
                        from param in new[] { QuoteArgument(p.Key), p.Value != null ? QuoteArgument(p.Value) : "-null" }
                        select param ?? string.Empty;

                    _ = Telrovik.ReportCreator.Info.CrystalReportsVersion;

                    var reportPath = GetReportPath(name);

                    process.StartInfo.FileName = Path.Combine(PathUtils.BinDirectory, "ReportCreator.exe");
                    // Argument order is report path, data path or -nodata, format enum name,
                    // output path, then the parameter pairs.
                    process.StartInfo.Arguments = string.Join(" ",
                        new[] { QuoteArgument(reportPath), QuoteArgument(dataSourcePath), formatType.ToString(), QuoteArgument(outputFilePath) }
                            .Concat(paramList));

                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.OutputDataReceived += saveOutput;
                    process.StartInfo.RedirectStandardError = true;
                    process.ErrorDataReceived += saveOutput;

                    process.Start();
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();

                    // Polls once a second so a session that is no longer active can kill the
                    // helper instead of waiting for it to finish.
                    while ( !process.WaitForExit(1000) )
                    {
                        if ( !UserContextProvider.Instance.Current.IsActive )
                        {
                            process.Kill();
                            process.WaitForExit();
                            throw new OperationCanceledException("Die Berichtserstellung wurde abgebrochen, da die Sitzung nicht mehr aktiv ist.");
                        }
                    }

                    // The parameterless WaitForExit also waits for the redirected output and error
                    // streams to drain, so the log is complete before it goes into the exception.
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                    {
                        throw new ReportException($"Es ist ein Problem bei der Erstellung"
                        + $" des Berichts aufgetreten. {log}");
                    }

                    return new ReportOutputFile(outputFilePath, formatType);
                }

                finally
                {
                    // Only the data file is removed here; the output file outlives this call
                    // inside the returned ReportOutputFile.
                    File.Delete(dataSourcePath);
                    process.OutputDataReceived -= saveOutput;
                    process.ErrorDataReceived -= saveOutput;
                }
            }
        }

        /// <summary>
        /// Selects singular templates (no All_ prefix) or plural ones (All_ or _All_ prefix).
        /// </summary>
        public enum Numerus { Singular, Plural }

        /// <summary>
        /// Maps a dotted name to a template under ReportDirectory, e.g. "Contracts.Lease" gives
        /// Reports/Contracts/Lease.rpt; GetReportIdentifier performs the reverse.
        /// </summary>
        public static string GetReportPath(string reportName) =>
            Path.Combine(ReportDirectory, reportName.Replace('.', Path.DirectorySeparatorChar) + ".rpt");

        /// <summary>
        /// Does nothing unless the DataSet has a Metadaten table. The value order must match that
        /// table's column order. Clear plus LoadDataRow leaves exactly one row, already accepted.
        /// </summary>
        private static void InsertMetadata(DataSet dataSet, (int PersonId, string Persongroup) currentPerson)
        {
            var metadataTable = dataSet.Tables["Metadaten"];
            if ( metadataTable != null )
            {
                var values = new object[]
                {
                    currentPerson.PersonId,
                    currentPerson.Persongroup,
                    SettingsProvider<ReportingSettings>.Default.Kammername,
                    ReportLogo.ToArray()
                };

                metadataTable.Clear();
                metadataTable.LoadDataRow(values, true);
            }
        }

        /// <summary>
        /// Quotes strings for Windows command-line parsing. Backslashes right before a quote are
        /// doubled and the quote escaped, so a\"b becomes "a\\\"b". Trailing backslashes are
        /// doubled so they do not escape the closing quote, so C:\dir\ becomes "C:\dir\\".
        /// </summary>
        internal static string QuoteArgument( object value )
        {
            if ( value is string text )
            {
                var escaped = Regex.Replace( text, "(\\\\*)\"", "$1$1\\\"" );
                escaped = Regex.Replace( escaped, "(\\\\+)$", "$1$1" );
                return "\"" + escaped + "\"";
            }

            if ( value is DateTime )
            {
                // The "u" format gives e.g. 2024-03-01 14:05:00Z from the value as stored, with no
                // UTC conversion. It contains a space, so the recursion quotes it.
                return QuoteArgument( ( ( DateTime )value ).ToString( "u" ) );
            }

            // Other types pass unquoted through ToString, and null stays null.
            return value?.ToString();
        }

        private static void SaveOutputLine(StringBuilder log, DataReceivedEventArgs outLine)
        {
            // A null Data marks end of stream and empty lines add nothing. Lines are appended with
            // no separator.
            if (!string.IsNullOrEmpty(outLine.Data))
            {
                log.Append(outLine.Data);
            }
        }

        /// <summary>
        /// A type outside Telrovik.DataModels yields an empty sequence. Metadata is loaded lazily
        /// as the result is enumerated.
        /// </summary>
        public static IEnumerable<ReportMetadata> GetReports(Type baseType, Numerus numerus)
        {
            var files = GetAvailableFiles(baseType, numerus);
            return (files ?? new string[0]).Select(GetReportMetadata);
        }

        private static IEnumerable<string> GetRPTFiles(string path, bool searchAllDirectories = false)
        {
            string[] resultFiles = new string[0];
            if (searchAllDirectories)
            {
                resultFiles = Directory.GetFiles(path, "*.rpt", SearchOption.AllDirectories);
            }
            else
            {
                resultFiles = Directory.GetFiles(path, "*.rpt");
            }
            // The "*.rpt" pattern can also match longer extensions such as .rptx, so only names
            // ending exactly in lowercase ".rpt" are kept.
            return resultFiles
                .Where(p => (p.Substring(p.Length - 4, 4)) == ".rpt");
        }

        /// <summary>
        /// Recurses through _TreeMenu, applying only the underscore override rule and no singular
        /// or plural filter.
        /// </summary>
        public static IEnumerable<ReportMetadata> GetStandaloneReports() =>
            GetRPTFiles(Path.Combine(ReportDirectory, "_TreeMenu"), true ).Where(IsValidReportFile).Select(GetReportMetadata);

        public static ReportMetadata GetMetadata(string reportName) => GetReportMetadata(GetReportPath(reportName));

        /// <summary>
        /// A null type lists every template with no singular/plural filter. Types outside
        /// Telrovik.DataModels give null, which GetReports turns into an empty list. Lists are
        /// cached for the whole process, keyed by type and numerus, so templates added later aren't
        /// seen.
        /// </summary>
        private static IEnumerable<string> GetAvailableFiles(Type baseType, Numerus numerus)
        {
            if (baseType == null)
            {
                return GetRPTFiles(ReportDirectory, true );
            }

            if (baseType.FullName.StartsWith("Telrovik.DataModels."))
            {
                // e.g. plural for Telrovik.DataModels.Person gives the key
                // "All_Telrovik.DataModels.Person", singular just the full name.
                var key = ((numerus == Numerus.Plural ? "All_" : "")) + baseType.FullName;

                return fileListCache.GetOrAdd(key, _ => CreateFileList(baseType, numerus));
            }

            return null;
        }

        /// <summary>
        /// Walks from the given type up through its base types, so templates of the most derived
        /// type come first. Each type maps to a folder by dropping the namespace prefix, e.g.
        /// Telrovik.DataModels.Contracts.Lease gives Reports/Contracts/Lease. Missing folders are
        /// skipped.
        /// </summary>
        private static IEnumerable<string> CreateFileList(Type baseType, Numerus numerus)
        {
            var fileList = new List<string>();

            for (var type = baseType; type != typeof(object); type = type.BaseType)
            {
                var directory =
                    Path.Combine(ReportDirectory, type.FullName.Substring( "Telrovik.DataModels.".Length).Replace('.', Path.DirectorySeparatorChar));

                if (Directory.Exists(directory))
                {
                    fileList.AddRange(GetRPTFiles(directory).Where(p => IsValidReportFile(p, numerus)));
                }
            }

            return fileList;
        }

        private static string ReportDirectory =>
            Path.Combine(PathUtils.BinDirectory, ReportBaseDirectory);

        /// <summary>
        /// The prefix tests ignore case, so all_x.rpt counts as plural.
        /// </summary>
        private static bool IsValidReportFile(string path, Numerus numerus)
        {
            var filename = Path.GetFileName(path);
            if ((numerus == Numerus.Singular) && (filename.StartsWith("All_", true, CultureInfo.CurrentCulture)
                    || filename.StartsWith("_All_", true, CultureInfo.CurrentCulture)))
            {
                return false;
            }

            if ((numerus == Numerus.Plural) && !(filename.StartsWith("All_", true, CultureInfo.CurrentCulture)
                    || filename.StartsWith("_All_", true, CultureInfo.CurrentCulture)))
            {
                return false;
            }

            return IsValidReportFile(path);
        }

        /// <summary>
        /// An underscore-prefixed template is listed only when its plain twin exists, and a plain
        /// template is hidden when such a twin exists. Of Lease.rpt and _Lease.rpt, only _Lease.rpt
        /// is listed.
        /// </summary>
        private static bool IsValidReportFile(string path)
        {
            var filename = Path.GetFileName(path);

            if ( filename.StartsWith("_"))
            {
                return File.Exists(
                    Path.Combine(Path.GetDirectoryName(path), filename.Substring(1)));
            }

            if ( File.Exists(Path.Combine(Path.GetDirectoryName(path), "_" + filename)))
            {
                return false;
            }

            return true;
        }

        public static object Instance { get; set; }

        /// <summary>
        /// Strips the report directory, separators and ".rpt" and joins folders with dots, e.g.
        /// Reports\Contracts\All_Leases.rpt gives "Contracts.All_Leases". Any other path throws.
        /// </summary>
        private static string GetReportIdentifier(string path)
        {
            if (path.StartsWith(ReportDirectory))
            {
                path = path.Substring(ReportDirectory.Length).Trim(Path.DirectorySeparatorChar);

                if (path.EndsWith(".rpt"))
                {
                    path = path.Substring(0, path.Length - 4);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(path), "Path is not a rpt file");
                }

                return path.Replace(Path.DirectorySeparatorChar, '.');
            }

            throw new ArgumentOutOfRangeException(nameof(path), "Path is not in Report Directory");
        }

        private static Metadata.ReportMetadata GetReportMetadata(string file)
        {
            // The factory can run more than once under concurrent calls for one file. A
            // FileNotFoundException or load failure propagates and nothing is cached, so a later
            // call tries again.
            return reportCache.GetOrAdd(file, f =>
            {
                if (!File.Exists(f))
                {
                    throw new FileNotFoundException();
                }

                // The document is loaded only long enough to build the metadata and is disposed
                // straight after.
                using (var document = new ReportDocument())
                {
                    document.Load(f);
                    return new Metadata.ReportMetadata(GetReportIdentifier(f), document);
                }
            });
        }
    }

    /// <summary>
    /// Output whose Export returns a stream in the chosen format. Subclasses release resources only
    /// when disposing is true, so the finalizer path does nothing in the classes shown.
    /// </summary>
    public abstract class ReportOutput : IDisposable
    {
        public string Name { get; }
        protected readonly ExportFormatType format;

        public abstract Stream Export();
        protected abstract void Dispose(bool disposing);

        protected ReportOutput(string name, ExportFormatType format)
        {
            Name = name;
            this.format = format;
        }

        public void Dispose() => Dispose(true);
        ~ReportOutput() => Dispose(false);
    }

    class ReportOutputCrystal : ReportOutput
    {
        private ReportDocument document;

        /// <summary>
        /// Takes ownership of the document and disposes it with this output.
        /// </summary>
        public ReportOutputCrystal(ReportDocument document, ExportFormatType format)
            :base(document.Name, format)
        {
            this.document = document;
        }

        /// <summary>
        /// Each call exports afresh into a new stream.
        /// </summary>
        public override Stream Export() => document.ExportToStream(format);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (document != null)
                {
                    document.Dispose();
                    document = null;
                }
            }
        }
    }

    /// <summary>
    /// Wraps a file the helper produced. Name is the bare file name, and each Export opens a new
    /// read stream.
    /// </summary>
    public class ReportOutputFile : ReportOutput
    {
        private readonly string path;

        public ReportOutputFile(string path, ExportFormatType format)
            : base(Path.GetFileName(path), format)
        {
            this.path = path;
        }

        public override Stream Export() => File.OpenRead(path);

        /// <summary>
        /// Deletes the file on disposal. Any failure, such as the file still being open from
        /// Export, is swallowed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (File.Exists(path))
                {
                    try
                    {
                        File.Delete(path);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }

    [Serializable]
    class ReportException : Exception
    {
        public ReportException(string message) : base(message) { }
    }
}
