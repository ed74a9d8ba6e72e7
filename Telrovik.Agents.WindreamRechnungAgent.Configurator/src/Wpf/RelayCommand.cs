/*
 * Implements ICommand by forwarding Execute and CanExecute to delegates supplied at construction.
 * CanExecuteChanged is routed to CommandManager.RequerySuggested, so WPF re-queries CanExecute on
 * its own schedule. Requery forces that re-query for all commands wired the same way.
 */
using System;
using System.Windows.Input;

namespace Telrovik.Agents.WindreamRechnungAgent.Configurator.Wpf
{
    class RelayCommand : ICommand
    {
        private readonly Action<object> onExecute;

        private readonly Func<object, bool> canExecute;

        /// <summary>
        /// The one-argument form makes CanExecute always return true.
        /// </summary>
        public RelayCommand(Action<object> onExecute) : this(onExecute, _ => true)
        {
        }

        public RelayCommand(Action<object> onExecute, Func<object, bool> canExecute)
        {
            this.onExecute = onExecute ?? throw new ArgumentNullException(nameof(onExecute));
            this.canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => canExecute(parameter);

        public void Execute(object parameter) => onExecute(parameter);

        public virtual void Requery()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
