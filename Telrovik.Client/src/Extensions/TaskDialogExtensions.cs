/*
 * Extensions around the Windows API Code Pack TaskDialog: showing it owned by an application
 * window, keeping it open while a task runs, building the save/discard/cancel prompt for unsaved
 * changes, and attaching buttons in a chained style. ShowDialog prefers the active WPF window as
 * owner and falls back to ShowModal, which uses the process's main window handle. ShowWithTask
 * blocks in ShowModal until the task completes or the user cancels, and then reports the task's
 * outcome to the caller as an exception or a cancellation.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Extensions
{
    internal static class TaskDialogExtensions
    {
        public static TaskDialogResult ShowModal(this TaskDialog taskDialog)
        {
            taskDialog.OwnerWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
            return taskDialog.Show();
        }

        /// <summary>
        /// Shows the dialog in front of the application's active window.
        /// </summary>
        public static TaskDialogResult ShowDialog(this TaskDialog taskDialog)
        {
            // Prefers the active WPF window, then the main window; without a WPF application both
            // are null.
            var owner = System.Windows.Application.Current?.Windows.OfType<System.Windows.Window>().FirstOrDefault(w => w.IsActive)
                ?? System.Windows.Application.Current?.MainWindow;
            return owner == null ? taskDialog.ShowModal() : Presentation.WpfHelpers.WindowExtensions.ShowDialog(owner, taskDialog);
        }

        public static void ShowWithTask(this TaskDialog taskDialog, Task task, CancellationTokenSource cts)
        {
            // Set in the Opened handler and rethrown after the dialog returns, so a task fault
            // reaches the caller with its original stack trace.
            ExceptionDispatchInfo taskException = null;
            taskDialog.Opened += async (s, e) =>
            {
                try
                {
                    await task;
                }
                catch (Exception e1)
                {
                    taskException = ExceptionDispatchInfo.Capture(e1);
                }

                // The dialog is closed with Ok only if no cancellation was requested by then.
                if (!cts.IsCancellationRequested)
                {
                    taskDialog.Close(TaskDialogResult.Ok);
                }
            };

            var result = taskDialog.ShowModal();

            // A fault is rethrown only for the Ok result; results other than Ok and Cancel return
            // without throwing.
            if (result == TaskDialogResult.Ok)
            {
                taskException?.Throw();
            }
            else if (result == TaskDialogResult.Cancel)
            {
                // Cancelling the token source signals the task, and the exception tells the caller
                // the run was aborted.
                cts.Cancel();
                throw new OperationCanceledException(cts.Token);
            }
        }

        /// <summary>
        /// Returns an unshown dialog whose discard link closes it with No, whose Cancel button is
        /// standard, and which, if enabled, also has a save link closing it with Yes.
        /// </summary>
        public static TaskDialog GetConfirmChangesDialog(string instructionText, string additionalText = null, bool enableSaveButton = true)
        {
            var dialog = new TaskDialog
            {
                InstructionText = instructionText,
                Text = "Sie haben Änderungen vorgenommen, die noch nicht gespeichert wurden.",
                Caption = "Änderungen speichern",
                StandardButtons = TaskDialogStandardButtons.Cancel,
            };

            if (!String.IsNullOrWhiteSpace(additionalText))
                dialog.Text += $" {additionalText}";

            if (enableSaveButton)
            {
                var commitLink = new TaskDialogCommandLink("commit", "Änderungen speichern") { Enabled = enableSaveButton };
                commitLink.Click += (s, e) =>
                {
                    dialog.Close(TaskDialogResult.Yes);
                };
                dialog.Controls.Add(commitLink);
            }

            var discardLink = new TaskDialogCommandLink("discard", "Änderungen verwerfen");
            discardLink.Click += (s, e) =>
            {
                dialog.Close(TaskDialogResult.No);
            };
            dialog.Controls.Add(discardLink);

            return dialog;
        }

        /// <summary>
        /// The button simply closes the dialog with the given result.
        /// </summary>
        public static TaskDialog WithButton(this TaskDialog dialog, TaskDialogButtonBase button, TaskDialogResult result)
        {
            return WithButton(dialog, button, dlg => dlg.Close(result));
        }

        public static TaskDialog WithButton(this TaskDialog dialog, TaskDialogButtonBase button, Action<TaskDialog> onClick)
        {
            // The handler reaches the dialog through the sender; onClick gets null if the host is
            // not a TaskDialog.
            button.Click += (sender, e) =>
            {
                if (sender is TaskDialogControl tdc)   // should be always true
                {
                    onClick(tdc.HostingDialog as TaskDialog);   // should always be a task dialog
                }
            };
            // Returning the dialog allows chaining several WithButton calls.
            dialog.Controls.Add(button);

            return dialog;
        }
    }
}
