/*
 * Shows a Windows API Code Pack TaskDialog owned by the WPF window that displays a given view
 * model. FindOwnerWindow first looks for a window whose own DataContext is the view model. It then
 * looks for a window containing any visual element bound to it, and finally falls back to the
 * active window. FindChildren walks each window's visual tree to serve the second search.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Agents.WindreamRechnungAgent.Configurator.Wpf
{
    static class DialogExtensions
    {
        public static TaskDialogResult ShowDialog(this ViewModel viewModel, TaskDialog taskDialog)
        {
            // The dialog becomes modal to the window found for the view model, if one is found.
            var owner = FindOwnerWindow(viewModel);
            if (owner != null)
                taskDialog.OwnerWindowHandle = new WindowInteropHelper(owner).Handle;
            return taskDialog.Show();
        }

        /// <summary>
        /// Each of the three searches uses SingleOrDefault, which throws InvalidOperationException
        /// when more than one window matches, for example two windows sharing the same view model.
        /// </summary>
        static Window FindOwnerWindow(object viewModel)
        {
            if (viewModel != null)
            {
                // Wurde DataContext an Hauptfenster gebunden?
                var result = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.DataContext == viewModel);
                if (result == null)
                {
                    // Hole ein passendes Fenster über DataContext-Eigenschaft
                    result = Application.Current.Windows
                        .OfType<Window>()                        
                        .SingleOrDefault(w => FindChildren<FrameworkElement>(w).Any(frameworkElement => frameworkElement.DataContext == viewModel));

                    // When neither search matches, control drops out of the block to the
                    // active-window fallback.
                    if (result != null)
                    {
                        return result;
                    }                    
                }
                else
                {
                    return result;
                }
            }
            // Fallback: Suche aktives Fenster
            return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);
        }

        /// <summary>
        /// Yields each descendant of type T depth-first: a child, then that child's own
        /// descendants, then the next sibling. A null root yields nothing.
        /// </summary>
        static IEnumerable<T> FindChildren<T>(DependencyObject depObj) where T : class
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return child as T;
                    }

                    foreach (T childOfChild in FindChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
