// Stand-in for the Windows API Code Pack's TaskDialog (a Windows shell dialog). No Windows dialog
// can be shown here: Show writes the dialog's texts to the console, raises Opened, and returns the
// result given to Close while it was open, else Close, the result of a task dialog that the user
// closed without choosing a button.
using System;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum TaskDialogResult
    {
        None, Ok, Yes, No, Cancel, Retry, Close, CustomButtonClicked
    }

    public class TaskDialogTickEventArgs : EventArgs
    {
        public TaskDialogTickEventArgs(int ticks)
        {
            Ticks = ticks;
        }

        /// <summary>
        /// Milliseconds since the dialog was shown.
        /// </summary>
        public int Ticks { get; }
    }

    public class TaskDialog : IDisposable
    {
        public string Caption { get; set; }

        public string InstructionText { get; set; }

        public string Text { get; set; }

        public IntPtr OwnerWindowHandle { get; set; }

        public TaskDialogStandardIcon Icon { get; set; }

        public TaskDialogStandardButtons StandardButtons { get; set; }

        public string FooterText { get; set; }

        public string DetailsExpandedText { get; set; }

        public bool Cancelable { get; set; }

        public TaskDialogProgressBar ProgressBar { get; set; }

        public TaskDialogControlCollection Controls { get; }

        public TaskDialog()
        {
            Controls = new TaskDialogControlCollection(this);
        }

        public event EventHandler Opened;

        /// <summary>
        /// Raised while the dialog is shown; here once, after Opened.
        /// </summary>
        public event EventHandler<TaskDialogTickEventArgs> Tick;

        private TaskDialogResult? closingResult;
        private bool isShown;

        /// <summary>
        /// Closes the shown dialog with the given result.
        /// </summary>
        public void Close(TaskDialogResult closingResult)
        {
            if (isShown)
                this.closingResult = closingResult;
        }

        public TaskDialogResult Show()
        {
            Console.WriteLine(string.Join(Environment.NewLine, Caption, InstructionText, Text));
            closingResult = null;
            isShown = true;
            try
            {
                Opened?.Invoke(this, EventArgs.Empty);
                if (closingResult == null)
                    Tick?.Invoke(this, new TaskDialogTickEventArgs(0));
                return closingResult ?? TaskDialogResult.Close;
            }
            finally
            {
                isShown = false;
            }
        }

        public void Dispose() { }
    }
}
