using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.WpfHelpers
{
    /// <summary>
    /// Command shown in menus and tool bars: text (an underscore marks the access key), icon
    /// resource, key gesture and checked state.
    /// </summary>
    public class UICommand : ICommand, INotifyPropertyChanged
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;
        private bool isChecked;

        public UICommand(string text, string resourceName, KeyGesture gesture, Action<object> execute, Func<object, bool> canExecute = null)
        {
            Text = text;
            ResourceName = resourceName;
            Gesture = gesture;
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public UICommand(string text, Action<object> execute, Func<object, bool> canExecute = null)
            : this(text, null, null, execute, canExecute)
        {
        }

        public event EventHandler CanExecuteChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text { get; }

        /// <summary>
        /// Key of the icon resource; takes precedence over <see cref="Icon"/>.
        /// </summary>
        public string ResourceName { get; }

        public object Icon { get; set; }

        public KeyGesture Gesture { get; }

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
            }
        }

        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                execute(parameter);
        }

        /// <summary>
        /// Makes the bound controls ask <see cref="CanExecute"/> again.
        /// </summary>
        public void Requery() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
