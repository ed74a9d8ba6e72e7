using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Umberto.Common.TaskDialog
{
    /// <summary>
    /// The Windows task dialog, shown through the Windows API Code Pack.
    /// </summary>
    internal static class TaskDialog
    {
        public static Button Show(string caption, Icon icon, string instruction, string text, Button buttons = Button.Ok)
        {
            using (var dialog = Create(caption, instruction, text))
            {
                dialog.Icon = (TaskDialogStandardIcon)icon;
                dialog.StandardButtons = (TaskDialogStandardButtons)buttons;
                return (Button)ToResult(dialog.Show());
            }
        }

        /// <summary>
        /// One command link per option; the index of the chosen one, null when the dialog was
        /// cancelled.
        /// </summary>
        public static int? ShowSelector(string caption, string instruction, string text, string[] options)
        {
            int? selected = null;
            using (var dialog = Create(caption, instruction, text))
            {
                dialog.StandardButtons = TaskDialogStandardButtons.Cancel;
                for (var i = 0; i < options.Length; i++)
                {
                    var index = i;
                    var link = new TaskDialogCommandLink("option" + i, options[i]);
                    link.Click += (s, e) =>
                    {
                        selected = index;
                        dialog.Close(TaskDialogResult.CustomButtonClicked);
                    };
                    dialog.Controls.Add(link);
                }
                dialog.Show();
            }
            return selected;
        }

        /// <summary>
        /// Shows the dialog until the task ends. False when the user cancelled (the token source is
        /// cancelled then); a failed task throws its AggregateException.
        /// </summary>
        public static bool ShowWithTask(string caption, string instruction, string text, Task task, CancellationTokenSource cancellationTokenSource)
        {
            using (var dialog = Create(caption, instruction, text))
            {
                dialog.StandardButtons = TaskDialogStandardButtons.Cancel;
                task.ContinueWith(_ => dialog.Close(TaskDialogResult.Ok));
                if (!task.IsCompleted && dialog.Show() == TaskDialogResult.Cancel)
                {
                    cancellationTokenSource.Cancel();
                    return false;
                }
            }
            task.Wait();
            return true;
        }

        private static Microsoft.WindowsAPICodePack.Dialogs.TaskDialog Create(string caption, string instruction, string text) =>
            new Microsoft.WindowsAPICodePack.Dialogs.TaskDialog { Caption = caption, InstructionText = instruction, Text = text };

        private static Result ToResult(TaskDialogResult result) => (Result)Enum.Parse(typeof(Result), result.ToString());
    }
}
