/*
 * ICommand that forwards Execute and CanExecute to delegates given at construction.
 * CanExecuteChanged is tied to CommandManager.RequerySuggested. Bound controls therefore ask
 * CanExecute again whenever WPF suggests a requery or Requery is called.
 */
using System;
using System.Windows.Input;

namespace Telrovik.Agents.D3RechnungAgent.Configurator.Wpf
{
    internal class RelayCommand : ICommand
    {
        private readonly Action<object> onExecute;
        private readonly Func<object, bool> canExecute;

        /// <summary>
        /// Without a predicate, the command can always execute.
        /// </summary>
        public RelayCommand(Action<object> onExecute)
            : this(onExecute, _ => true)
        {
        }

        public RelayCommand(Action<object> onExecute, Func<object, bool> canExecute)
        {
            // Null delegates are rejected here, so Execute and CanExecute never call a null
            // reference.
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

        public virtual void Requery()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
