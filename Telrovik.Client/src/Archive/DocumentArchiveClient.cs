/*
 * Opens archived documents by downloading each token once into the temp folder, then showing the
 * file either in the in-app PDF viewer or through a started process. Downloaded paths are cached
 * in a static map shared by all instances, so reopening the same token reuses the file without
 * another service call. The static constructor hooks application exit to delete every cached temp
 * file and ignores failures.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Telrovik.BusinessObjects.Archive;
using Telrovik.Client.Common;
using Telrovik.Client.Common.PdfViewer;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Archive
{
    class DocumentArchiveClient : ArchiveClient<DocumentArchiveData>
    {
        /// <summary>
        /// Keyed by data.Token; holds the original file name for display and the temp path, which
        /// may differ by an appended .pdf.
        /// </summary>
        private static readonly IDictionary<Guid, (string filename, string path)> tmpFiles =
            new Dictionary<Guid, (string, string)>();

        static DocumentArchiveClient()
        {
            // Requires Application.Current to exist when the type is first used.
            Application.Current.Exit += OnApplicationExit;
        }

        /// <summary>
        /// Because this is async void, exceptions, including the argument checks, are not returned
        /// to the caller but raised on the synchronization context.
        /// </summary>
        public override async void Open(DocumentArchiveData data, string context = null)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            string filename, path;
            if (tmpFiles.ContainsKey(data.Token))
            {
                (filename, path) = tmpFiles[data.Token];
            }
            else
            {
                Stream stream = null;

                try
                {
                    stream = await new SafeExecutor().ExecuteAsync(async () =>
                    {
                        using (new WaitCursor(Cursors.AppStarting))
                        {
                            return await Service.Instance.Client.GetDocumentAsync(data.Token);
                        }
                    });
                }
                catch (FaultException<GenericArchiveFault> f)
                {
                    ShowError("Fehler beim Öffnen des Dokuments", "Das Archivdokument kann nicht angezeigt werden",
                              $"Es kam zu einem Fehler beim Abruf des Dokuments aus dem Archiv. {f.Message}");
                    return;
                }
                catch (FaultException<ArchiveDocumentNotFoundFault> f)
                {
                    ShowError("Fehler beim Öffnen des Dokuments", "Das Archivdokument wurde nicht gefunden", f.Message);
                    return;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation ends quietly, without a dialog and without caching anything.
                    return;
                }

                if (stream == null)
                    throw new ArgumentNullException(nameof(stream));

                // E.g. a token whose N form starts with 3f2a9c1b and a FileName of "Rechnung.docx"
                // give "3f2a9c1b_Rechnung.docx"; GetFileName drops any directory part, and
                // FileMode.Create overwrites an earlier file of that name.
                var tmpFilename = data.Token.ToString("N").Substring(0, 8) + "_" + Path.GetFileName(data.FileName);
                path = Path.Combine(Path.GetTempPath(), tmpFilename);
                using (stream)
                using (var tmpFile = File.Open(path, FileMode.Create))
                    stream.CopyTo(tmpFile);

                if (!Path.GetExtension(path).Equals(".pdf", StringComparison.CurrentCultureIgnoreCase) && PdfViewer.HasPdfHeader(path))
                {
                    // make sure .pdf extension is present
                    var tmpPath = path + ".pdf";
                    // File.Move fails when the target exists, so any leftover is removed first;
                    // File.Delete does nothing if it is missing. E.g. "3f2a9c1b_scan.bin" with PDF
                    // content becomes "3f2a9c1b_scan.bin.pdf".
                    File.Delete(tmpPath);
                    File.Move(path, tmpPath);
                    path = tmpPath;
                }

                filename = data.FileName;
                // Cached only after the file is fully written, so a failed download is fetched
                // again on the next open.
                tmpFiles.Add(data.Token, (filename, path));
            }

            await OpenDocument(context, filename, path);
        }

        private async Task OpenDocument(string context, string filename, string path)
        {
            // A PDF is recognized by extension or by header; if GetViewer returns null, the file
            // falls through to Open(path).
            if (Path.GetExtension(path).Equals(".pdf", StringComparison.CurrentCultureIgnoreCase) || PdfViewer.HasPdfHeader(path))
            {
                var pdfViewer = PdfViewer.GetViewer(context, filename, path);
                if (pdfViewer != null)
                {
                    // MoveCurrentToRight is called only when OpenExistingDocument reports false.
                    if (!await DockingManagerViewModel.Instance.OpenExistingDocument(pdfViewer))
                        DockingManagerViewModel.Instance.MoveCurrentToRight();
                    return;
                }
            }

            Open(path);
        }

        private void Open(string path)
        {
            try
            {
                // Any error from starting the file becomes an error dialog instead of propagating.
                Process.Start(path);
            }
            catch (Exception ex)
            {
                ShowError("Fehler", "Das Archivdokument konnte nicht geöffnet werden", ex.Message);
            }
        }

        private static void OnApplicationExit(object sender, ExitEventArgs e)
        {
            // Errors are swallowed per file, so one that cannot be deleted stays behind and the
            // rest are still tried.
            foreach (var tmpFile in tmpFiles)
            {
                try
                {
                    File.Delete(tmpFile.Value.path);
                }
                catch
                {
                    // ignored
                }
            }
        }
    }
}
