using System.Diagnostics;
using System.IO;
using System.Linq;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.Client.Common;
using Telrovik.Client.Common.PdfViewer;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Reporting
{
    /// <summary>
    /// Creates a report on the server: asks for its parameters and format, then shows the created
    /// document (a PDF in the PDF viewer, other formats in their program).
    /// </summary>
    internal static class ReportDocumentViewModel
    {
        public static void Open(ReportDto report)
        {
            var parameters = (report.Parameters ?? Enumerable.Empty<ReportParameterDto>()).ToList();
            var dialog = new ReportParametersViewModel(report, parameters, BaseObjectsProvider.Current.GetBaseObjects());
            if (dialog.ShowDialog() != true)
                return;

            string path = Path.Combine(Path.GetTempPath(), "telroVik", Path.GetRandomFileName(), string.Concat((report.Title ?? report.Name).Split(Path.GetInvalidFileNameChars())) + GetExtension(dialog.Format));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (new WaitCursor())
            using (Stream content = Service.Instance.Client.GetReportWithParameters(report.Name, dialog.Format, parameters.ToArray()))
            using (Stream file = File.Create(path))
                content.CopyTo(file);

            PdfViewer viewer = dialog.Format == ReportExportFormatType.PortableDocFormat ? PdfViewer.GetViewer(report.Name, report.Title ?? report.Name, path) : null;
            if (viewer != null)
                _ = viewer.Open();
            else
                Process.Start(path);
        }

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
                default:
                    return ".rtf";
            }
        }
    }
}
