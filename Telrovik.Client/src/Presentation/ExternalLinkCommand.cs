using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace Telrovik.Client.Presentation
{
    /// <summary>
    /// Command to direct to a link in the default browser.
    /// Used for external links to guides.
    /// </summary>
    internal class ExternalLinkCommand : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            // Forwarding to RequerySuggested lets WPF re-query command state, even though
            // CanExecute is always true.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            var link = parameter as Hyperlink;

            // Parameters that are not a Hyperlink are silently ignored.
            if (link != null)
            {
                Process.Start(link.NavigateUri.AbsoluteUri);
            }
        }
    }
}
