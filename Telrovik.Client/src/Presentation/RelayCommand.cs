/*
 * A WPF command that calls the given delegate and asks an optional predicate whether it may run;
 * without a predicate CanExecute returns true.
 */
using System;
using System.Windows.Input;

namespace Telrovik.Client.Presentation
{
    /// <summary>
    /// Command running a delegate; without a predicate it can always execute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are hooked to CommandManager.RequerySuggested, so WPF asks CanExecute again
            // after input and focus changes; the class never raises the event itself.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => execute(parameter);
    }
}
