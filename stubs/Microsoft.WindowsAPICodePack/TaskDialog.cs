// Stand-in for the Windows API Code Pack's TaskDialog (a Windows shell dialog). No Windows dialog
// can be shown here: Show writes the dialog's texts to the console and returns Close, the result
// of a task dialog that the user closed without choosing a button.
using System;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum TaskDialogResult
    {
        None, Ok, Yes, No, Cancel, Retry, Close, CustomButtonClicked
    }

    public class TaskDialog : IDisposable
    {
        public string Caption { get; set; }

        public string InstructionText { get; set; }

        public string Text { get; set; }

        public IntPtr OwnerWindowHandle { get; set; }

        public TaskDialogStandardIcon Icon { get; set; }

        public TaskDialogStandardButtons StandardButtons { get; set; }

        public System.Collections.ObjectModel.Collection<TaskDialogControl> Controls { get; } = new System.Collections.ObjectModel.Collection<TaskDialogControl>();

        /// <summary>
        /// Closes a shown dialog; Show returns at once here, so there is none to close.
        /// </summary>
        public void Close(TaskDialogResult closingResult) { }

        public TaskDialogResult Show()
        {
            Console.WriteLine(string.Join(Environment.NewLine, Caption, InstructionText, Text));
            return TaskDialogResult.Close;
        }

        public void Dispose() { }
    }
}
