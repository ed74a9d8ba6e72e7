/*
 * Opens an archive entry given as a path or URL: a missing local file is reported as not found, a
 * URL marked for internal opening is shown in an in-app web document, and everything else goes to
 * the shell through Process.Start. Errors while opening are shown to the user rather than thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using Telrovik.BusinessObjects.Archive;
using Telrovik.Client.Presentation.WebView;

namespace Telrovik.Client.Archive
{
    class PathArchiveClient : ArchiveClient<PathArchiveData>
    {
        public override void Open(PathArchiveData data, string context = null)
        {
            var path = data.Path;

            // Missing local files are reported up front; URLs are not checked.
            if (data.IsFilePath && !File.Exists(path))
            {
                ShowNotFoundError($"Das Archivdokument konnte nicht unter {path} gefunden werden.");
                return;
            }

            try
            {
                // Internal opening applies only to URLs; a local file with OpenInternal set still
                // goes to the shell.
                if (data.OpenInternal && !data.IsFilePath)
                {
                    // Wait blocks the calling thread until the web document has opened.
                    WebDocument.New(null, new Uri(path)).Open().Wait();
                }
                else
                {
                    Process.Start(path);
                }
            }
            catch (Exception ex)
            {
                ShowError("Fehler", "Das Archivdokument konnte nicht geöffnet werden", ex.Message);
            }
        }
    }
}
