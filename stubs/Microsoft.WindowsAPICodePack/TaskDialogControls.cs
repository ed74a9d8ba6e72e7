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

        /// <summary>
        /// The dialog the control was added to.
        /// </summary>
        public object HostingDialog { get; internal set; }
    }

    public class TaskDialogControlCollection : System.Collections.ObjectModel.Collection<TaskDialogControl>
    {
        private readonly TaskDialog dialog;

        internal TaskDialogControlCollection(TaskDialog dialog)
        {
            this.dialog = dialog;
        }

        /// <summary>
        /// Only sets the host here; the Code Pack's collection also refuses a control that a dialog
        /// already hosts, or one added while the dialog is shown.
        /// </summary>
        protected override void InsertItem(int index, TaskDialogControl item)
        {
            item.HostingDialog = dialog;
            base.InsertItem(index, item);
        }
    }

    public enum TaskDialogProgressBarState
    {
        None = 0, Normal = 1, Error = 2, Paused = 8, Marquee = 16
    }

    public class TaskDialogProgressBar : TaskDialogControl
    {
        public TaskDialogProgressBar() : base(null)
        {
        }

        public TaskDialogProgressBar(string name) : base(name)
        {
        }

        public TaskDialogProgressBar(int minimum, int maximum, int value) : base(null)
        {
            Minimum = minimum;
            Maximum = maximum;
            Value = value;
        }

        public int Minimum { get; set; }

        public int Maximum { get; set; } = 100;

        public int Value { get; set; }

        public TaskDialogProgressBarState State { get; set; }
    }

    public abstract class TaskDialogButtonBase : TaskDialogControl
    {
        protected TaskDialogButtonBase(string name, string text)
            : base(name)
        {
            Text = text;
        }

        public string Text { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Default { get; set; }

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

        public TaskDialogCommandLink(string name, string text, string instruction)
            : base(name, text)
        {
            Instruction = instruction;
        }

        public string Instruction { get; set; }
    }

    public class TaskDialogRadioButton : TaskDialogButtonBase
    {
        public TaskDialogRadioButton(string name, string text)
            : base(name, text)
        {
        }
    }
}
