using System;
using System.Windows.Input;

namespace Telrovik.Umberto.Common
{
    internal class RelayCommand : ICommand
    {
        private readonly Action<object> onExecute;
        private readonly Func<object, bool> canExecute;

        /// <summary>
        /// Command that can always execute.
        /// </summary>
        public RelayCommand(Action<object> onExecute)
            : this(onExecute, _ => true)
        {
        }

        public RelayCommand(Action<object> onExecute, Func<object, bool> canExecute)
        {
            this.onExecute = onExecute ?? throw new ArgumentNullException(nameof(onExecute));
            this.canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            this.onExecute(parameter);
        }
    }
}
