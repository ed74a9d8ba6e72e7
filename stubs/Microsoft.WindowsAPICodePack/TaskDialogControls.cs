// Stand-in for the Windows API Code Pack's task dialog icons, standard buttons and controls (a
// Windows shell dialog); the values are those of the Windows task dialog.
using System;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum TaskDialogStandardIcon
    {
        None = 0,
        Warning = 65535,
        Error = 65534,
        Information = 65533,
        Shield = 65532
    }

    [Flags]
    public enum TaskDialogStandardButtons
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Retry = 16,
        Close = 32
    }

    public abstract class TaskDialogControl
    {
        protected TaskDialogControl(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public abstract class TaskDialogButtonBase : TaskDialogControl
    {
        protected TaskDialogButtonBase(string name, string text)
            : base(name)
        {
            Text = text;
        }

        public string Text { get; set; }

        /// <summary>
        /// Raised when the button is clicked in a shown dialog; none is shown here.
        /// </summary>
        public event EventHandler Click;
    }

    public class TaskDialogButton : TaskDialogButtonBase
    {
        public TaskDialogButton(string name, string text)
            : base(name, text)
        {
        }
    }

    public class TaskDialogCommandLink : TaskDialogButton
    {
        public TaskDialogCommandLink(string name, string text)
            : base(name, text)
        {
        }
    }
}
