/*
 * Runs the actual-booking import. Besides the Excel filter it offers server-side parsers. It
 * streams the chosen file to the service with upload progress, then waits in a dialog until the
 * service reports the parser inactive. A background worker polls the parser state while the loaded
 * list says an import is active, keeps Dto.IsActive in step and refreshes the lists once the
 * parser stops. The running upload task blocks a new import through CanImport, and a very large
 * file for the "Diamant" parser may first be cut down to a single worksheet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;
using Microsoft.WindowsAPICodePack.Dialogs;
using BasisType = Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto.BasisType;
using HelpPage = Telrovik.Client.Presentation.Windows.HelpPageAttribute;
using IstImportbuchungDto = Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.IstImportbuchungDto;
using ImportUpload = Telrovik.BusinessObjects.Import.ImportUpload;
using Service = Telrovik.Client.ServiceClient.Service;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    [CorrespondingView(typeof(ImportList))]
    [TreeMenuItem(
        "Istimport",
        new[] { "Finanzcontrolling", "Buchungsimport" },
        Order = 1,
        RequiredFunction = 131589u
    )]
    [HelpPage("Buchungsimport")]
    [RequiredModule(LicenseModule.Controlling)]
    internal class IstbuchungImport : Import<IstImportbuchungDto>
    {
        // Wait between two polls of the background worker, in milliseconds because it is counted
        // against Thread.Sleep steps: 20000 ms is 20 seconds.
        private const int activeStateRefreshInterval = 20000;
        // Passed as the first argument to IsParserActiveAsync in each status query of the
        // processing dialog.
        private const int activeStateTimeout = 30;

        // Set by UploadFileWithServerParser; until this task completes, CanImport stays false, so
        // a second upload cannot start while one is running.
        private Task uploadTask;

        // Cancellation support is required because OnListDtoChanged and Dispose stop the worker
        // with CancelAsync.
        private readonly BackgroundWorker activeWatcher = new BackgroundWorker { WorkerSupportsCancellation = true };

        public IstbuchungImport()
        {
            activeWatcher.DoWork += OnActiveWatcherDoWork;
            activeWatcher.RunWorkerCompleted += OnActiveWatcherCompleted;
        }

        public override string Title => "Istimport";

        protected override bool CanImport => (uploadTask?.IsCompleted ?? true) && base.CanImport;

        protected override BasisType BasisType => BasisType.Ist;

        protected override IEnumerable<ImportFileFilter> GetFileFilters()
        {
            // Excel comes first, followed by the filters for the server parsers.
            yield return GetExcelFileFilter();
            foreach (var filter in GetServerFileFilters()) {
                yield return filter;
            }
        }

        protected override void OnListDtoChanged()
        {
            base.OnListDtoChanged();
            // Starts polling when the loaded list says an import is active and cancels it once
            // that flag is gone. The IsBusy checks keep RunWorkerAsync from being called on a
            // running worker, which would throw.
            if (Dto?.IsActive == true && !activeWatcher.IsBusy) {
                activeWatcher.RunWorkerAsync();
            }
            else if (Dto?.IsActive != true && activeWatcher.IsBusy) {
                activeWatcher.CancelAsync();
            }
        }

        protected override bool UploadFileWithServerParser(string parserName, string path)
        {
            var progressBar = new TaskDialogProgressBar {
                State = TaskDialogProgressBarState.Normal,
                Minimum = 0,
                Maximum = 200
            };

            // Progress<T> posts each report to the synchronization context current at
            // construction. Reported values are scaled by 200 to the bar's range, so 0.25 gives
            // 50. Once the value cast to int equals 1 (anything from 1 up to below 2), the bar
            // switches to marquee instead of a fixed position.
            IProgress<double> progress = new Progress<double>(p => {
                if ((int)p == 1) {
                    progressBar.State = TaskDialogProgressBarState.Marquee;
                }
                else {
                    progressBar.Value = (int)Math.Round(p * 200);
                }
            });

            try {
                Stream fileStream;
                // Only "Diamant" files above 52428800 bytes (50 MiB) offer sheet selection; a
                // false result from it means the user cancelled, and nothing is uploaded.
                if (parserName == "Diamant" && new FileInfo(path).Length > 52428800L) {
                    if (!TrySelectSheet(path, out Stream selectedSheetStream)) {
                        return false;
                    }

                    fileStream = selectedSheetStream;
                }
                else {
                    fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                }

                // fileStream is disposed with this block, also when it is the sheet stream
                // returned by TrySelectSheet.
                using (fileStream)
                using (var stream = new ProgressObservableStream(fileStream, progress)) {
                    var uploadFileProgressDialog = new TaskDialog {
                        Caption         = "Buchungsimport",
                        InstructionText = "Datei wird übertragen…",
                        ProgressBar     = progressBar,
                        StandardButtons = TaskDialogStandardButtons.Cancel
                    };

                    var src = new CancellationTokenSource();
                    try {
                        // The upload runs on a thread-pool task; the same token source goes to
                        // Task.Run and to ShowWithTask, which shows the progress dialog with its
                        // Cancel button.
                        uploadTask = Task.Run(() => {
                            return Service.Instance.Client.ReadImportAsync(new ImportUpload(parserName, stream), null);
                        }, src.Token);

                        uploadFileProgressDialog.ShowWithTask(uploadTask, src);
                    }
                    catch (System.ServiceModel.CommunicationException) {
                        ShowDialog(new TaskDialog {
                            Caption = "Dateiupload fehlgeschlagen",
                            Icon    = TaskDialogStandardIcon.Error,
                            InstructionText = "Der Dateiupload ist fehlgeschlagen",
                            Text =
                                "Möglicherweise ist die Importdatei zu groß oder der Server nicht mehr erreichbar."
                        });
                        return false;
                    }
                    catch (TimeoutException exc) {
                        ShowDialog(new TaskDialog {
                            Caption         = "Dateiupload fehlgeschlagen",
                            Icon            = TaskDialogStandardIcon.Error,
                            InstructionText = "Der Dateiupload ist fehlgeschlagen",
                            Text            = exc.Message
                        });
                        return false;
                    }
                }
            }
            catch (OperationCanceledException) {
                return false;
            }
            catch (IOException exc) {
                ShowDialog(new TaskDialog {
                    Caption         = "Importdatei konnte nicht geöffnet werden",
                    Icon            = TaskDialogStandardIcon.Error,
                    InstructionText = "Öffnen der Importdatei ist fehlgeschlagen",
                    Text            = exc.Message
                });
                return false;
            }

            // After the upload the service is asked whether the parser still runs; the first query
            // starts before the dialog opens.
            var source = new CancellationTokenSource();
            var isParserActiveTask = Service.Instance.Client.IsParserActiveAsync(activeStateTimeout, source.Token);
            Exception isParserActiveException = null;

            var dialog = new TaskDialog {
                Caption         = "Buchungsimport",
                InstructionText = "Die Importdatei wird verarbeitet",
                Text = "Dieser Vorgang kann je nach Datenmenge einige Zeit dauern. " +
                       "Sie können dieses Fenster schließen, ohne dass der Vorgang gestoppt wird.",
                ProgressBar = new TaskDialogProgressBar {
                    State = TaskDialogProgressBarState.Marquee,
                    Minimum = 0,
                    Maximum = 100
                },
                StandardButtons = TaskDialogStandardButtons.Close
            };
            // On each dialog tick, a finished query is inspected. False closes the dialog with Ok,
            // true starts the next query, and a failed query is kept for the message below and
            // closes the dialog with Close. An unfinished query is left running until a later
            // tick.
            dialog.Tick += (s, _) => {
                if (isParserActiveTask.IsCompleted) {
                    try {
                        if (!isParserActiveTask.Result) {
                            dialog.Close(TaskDialogResult.Ok);
                        }
                        else {
                            isParserActiveTask = Service.Instance.Client.IsParserActiveAsync(activeStateTimeout, source.Token);
                        }
                    }
                    catch (Exception exc) {
                        isParserActiveException = exc;
                        dialog.Close(TaskDialogResult.Close);
                    }
                }
            };
            // The dialog's Close button and a failed status query both end up as Close.
            var result = ShowDialog(dialog);

            if (isParserActiveException != null) {
                ShowDialog(new TaskDialog {
                    Caption         = "Buchungsimport",
                    Icon            = TaskDialogStandardIcon.Error,
                    InstructionText = "Die Abfrage des Importstatus ist fehlgeschlagen",
                    Text            = isParserActiveException.Message
                });
            }

            // Close cancels the token of any pending status query, refreshes the lists and reports
            // that no import was completed.
            if (result == TaskDialogResult.Close) {
                source.Cancel();
                RefreshLists();
                return false;
            }

            // Ok means a query saw the parser inactive; any other result counts as failure.
            return result == TaskDialogResult.Ok;
        }

        // Lets the user upload one worksheet or the whole file. With exactly one non-empty sheet,
        // the whole file is opened without asking. Otherwise the first sheet is preselected, and
        // the radio buttons track the choice in selectedSheet. Ok exports that sheet through the
        // reader, while the "all" link closes with Yes and opens the whole file. Any other result
        // yields a null stream and false.
        private bool TrySelectSheet(string path, out Stream stream)
        {
            ExcelXmlReader reader;
            (string sheetName, int processedLines)[] sheets;

            using (new WaitCursor()) {
                reader = new ExcelXmlReader(path);

                // Hide sheets with 0 data rows because they will be empty in the preview anyway
                sheets = reader.GetSheets().Where(s => s.processedLines > 1).ToArray();
            }

            if (sheets.Length == 1) {
                stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                return true;
            }

            string selectedSheet = sheets.First().sheetName;
            var selectorDialog = new TaskDialog {
                Caption         = "Große Importdatei",
                Icon            = TaskDialogStandardIcon.Warning,
                InstructionText = "Möglicherweise lässt sich der Import aufgrund der Dateigröße nicht an einem Stück durchführen",
                Text = "Importieren Sie in diesem Fall die Arbeitsblätter nacheinander. " +
                       "Wählen Sie das Arbeitsblatt aus, das importiert werden soll, oder importieren Sie die ganze Datei:",
                StandardButtons = TaskDialogStandardButtons.Ok | TaskDialogStandardButtons.Cancel
            };
            var isFirst = true;
            foreach (var (sheetName, processedLines) in sheets) {
                // The label shows the data rows, one less than processedLines: a sheet with 101
                // processed lines shows "100 Zeilen".
                var sheetButton = new TaskDialogRadioButton(sheetName, $"{sheetName} ({processedLines - 1} Zeilen)");
                sheetButton.Click += (s, ea) => selectedSheet = ((TaskDialogRadioButton)s).Name;
                if (isFirst) {
                    isFirst = false;
                    sheetButton.Default = true;
                }
                selectorDialog.Controls.Add(sheetButton);
            }
            var allButton = new TaskDialogCommandLink("all", "Gesamte Datei importieren");
            allButton.Click += (s, ea) => selectorDialog.Close(TaskDialogResult.Yes);
            selectorDialog.Controls.Add(allButton);

            var dialogResult = ShowDialog(selectorDialog);
            if (dialogResult == TaskDialogResult.Ok) {
                using (new WaitCursor()) {
                    stream = reader.ExportSheet(selectedSheet);
                }
                return true;
            }
            if (dialogResult == TaskDialogResult.Yes) {
                stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                return true;
            }
            stream = null;
            return false;
        }


        // Loops on the worker thread. Each pass reads the parser state, copies a change into
        // Dto.IsActive and raises IsImportActive. The loop stops once the parser is idle and
        // otherwise waits the refresh interval.
        private void OnActiveWatcherDoWork(object sender, DoWorkEventArgs e)
        {
            // Without a loaded list there is nothing to update; the worker ends uncancelled, so
            // the completed handler still refreshes the lists.
            if (Dto == null) {
                return;
            }
            while (true) {
                var currentIsActive = Service.Instance.Client.IsParserActive(1);
                if (Dto.IsActive != currentIsActive) {
                    Dto.IsActive = currentIsActive;
                    OnPropertyChanged(nameof(IsImportActive));
                }

                if (!currentIsActive) {
                    break;
                }
                var cycleCount = 0;
                var checkInterval = 500;
                // Waits in 500 ms steps so that a cancellation request is noticed within half a
                // second. Cycle counts 0 to 39 pass the test, giving 40 sleeps, or 20000 ms.
                while (cycleCount++ * checkInterval < activeStateRefreshInterval) {
                    if (activeWatcher.CancellationPending) {
                        // Marking the run as cancelled makes the completed handler skip the
                        // refresh.
                        e.Cancel = true;
                        return;
                    }
                    Thread.Sleep(checkInterval);
                }
            }
        }

        private void OnActiveWatcherCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A normal end means the parser went idle or no list was loaded, so the lists are
            // reloaded.
            if (!e.Cancelled) {
                RefreshLists();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                // Cancellation is only requested here; the loop stops at its next 500 ms check.
                if (activeWatcher.IsBusy) {
                    activeWatcher.CancelAsync();
                }
                activeWatcher?.Dispose();
            }
            base.Dispose(disposing);
        }

        // Adds the actual-booking columns to the base set. A null display name falls back to the
        // property name, and the remaining strings become Aliases, such as "Belegnr" for
        // Belegnummer.
        protected override IEnumerable<ImportColumnSelectorProperty> ExcelImportProperties =>
            base.ExcelImportProperties.Concat(new[] {
                new ImportColumnSelectorProperty("Belegdatum"),
                new ImportColumnSelectorProperty("Belegnummer", null, "Interne Belegnummer", "Belegnr"),
                new ImportColumnSelectorProperty("Buchungsdatum"),
                new ImportColumnSelectorProperty("Journalnummer", null, "Journalnr")
            });
    }
}
