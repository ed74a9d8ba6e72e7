/*
 * Fetches a report from the server with the parameters and format the user chose, writes it to a
 * fresh temp file and opens it. Open runs the parameter dialog, downloads the stream and then
 * picks the viewer by format. A CrystalReport file is loaded into a new instance of this view
 * model, which owns that file and deletes it when closed.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.Client.Common;
using Telrovik.Client.Common.PdfViewer;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using CrystalReportDocument = CrystalDecisions.CrystalReports.Engine.ReportDocument;

namespace Telrovik.Client.Reporting
{
    /// <summary>
    /// A report created on the server, shown in the report viewer (<see cref="ReportDocument"/>),
    /// which zooms and prints it. <see cref="Open"/> asks for the report's parameters and format:
    /// the format CrystalReport opens this document, a PDF opens in the PDF viewer, other formats
    /// in their program.
    /// </summary>
    [CorrespondingView(typeof(ReportDocument))]
    internal class ReportDocumentViewModel : DocumentViewModel
    {
        private readonly ReportDto reportDto;
        /// <summary>
        /// The temp file the report was loaded from; it is deleted in OnClosed.
        /// </summary>
        private readonly string path;

        private ReportDocumentViewModel(ReportDto reportDto, string path)
        {
            this.reportDto = reportDto;
            this.path = path;
            Report = new CrystalReportDocument();
            Report.Load(path);
        }

        /// <summary>
        /// The report with its data, as the viewer shows it.
        /// </summary>
        public CrystalReportDocument Report { get; }

        public override string Title => reportDto.Title ?? reportDto.Name;

        public override void OnClosed()
        {
            base.OnClosed();
            // The report is disposed before its file is deleted; an IOException leaves the file in
            // place rather than failing the close.
            Report.Dispose();
            try
            {
                File.Delete(path);
            }
            catch (IOException)
            {
            }
        }

        public static void Open(ReportDto report)
        {
            // Null parameters become an empty list; the same list goes to the dialog and later to
            // the server.
            var parameters = (report.Parameters ?? Enumerable.Empty<ReportParameterDto>()).ToList();
            var dialog = new ReportParametersViewModel(report, parameters, BaseObjectsProvider.Current.GetBaseObjects());
            if (dialog.ShowDialog() != true)
                return;

            // Each report gets its own random folder under the temp folder's telroVik directory,
            // and invalid file name characters are removed from the title: "Umsatz 1/2" in PDF
            // gives "Umsatz 12.pdf".
            string path = Path.Combine(Path.GetTempPath(), "telroVik", Path.GetRandomFileName(), string.Concat((report.Title ?? report.Name).Split(Path.GetInvalidFileNameChars())) + GetExtension(dialog.Format));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The streams are disposed, so the file is complete and closed before anything opens
            // it.
            using (new WaitCursor())
            using (Stream content = Service.Instance.Client.GetReportWithParameters(report.Name, dialog.Format, parameters.ToArray()))
            using (Stream file = File.Create(path))
                content.CopyTo(file);

            if (dialog.Format == ReportExportFormatType.CrystalReport)
            {
                _ = new ReportDocumentViewModel(report, path).Open();
                return;
            }
            // A PDF goes to the PDF viewer when GetViewer returns one; otherwise, and for all
            // other formats, the file opens with its associated program.
            PdfViewer viewer = dialog.Format == ReportExportFormatType.PortableDocFormat ? PdfViewer.GetViewer(report.Name, report.Title ?? report.Name, path) : null;
            if (viewer != null)
                _ = viewer.Open();
            else
                Process.Start(path);
        }

        /// <summary>
        /// Formats not listed get ".rtf".
        /// </summary>
        private static string GetExtension(ReportExportFormatType format)
        {
            switch (format)
            {
                case ReportExportFormatType.PortableDocFormat:
                    return ".pdf";
                case ReportExportFormatType.Excel:
                    return ".xls";
                case ReportExportFormatType.WordForWindows:
                    return ".doc";
                case ReportExportFormatType.CrystalReport:
                    return ".rpt";
                default:
                    return ".rtf";
            }
        }
    }
}
