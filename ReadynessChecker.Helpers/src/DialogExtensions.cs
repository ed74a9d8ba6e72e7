/*
 * Shows a WPF window or a Windows API Code Pack task dialog for a view model, parented to the
 * window that displays a given view model. Both ShowDialog overloads get their owner from
 * FindOwnerWindow. It first looks for a window whose own DataContext is the view model. Next it
 * looks for a window holding any element bound to that view model. Failing both, it falls back to
 * the active window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace ReadynessChecker.Helpers
{
    static class DialogExtensions
    {
        /// <summary>
        /// Builds a new T through its parameterless constructor and binds it to viewModel. Its
        /// owner is found from ownerViewModel, not from viewModel. Returns the nullable result once
        /// the modal window closes.
        /// </summary>
        public static bool? ShowDialog<T>(this StdViewModel viewModel, object ownerViewModel) where T : Window
        {
            Window dialog = Activator.CreateInstance<T>();
            dialog.Owner = FindOwnerWindow(ownerViewModel);
            dialog.DataContext = viewModel;

            return dialog.ShowDialog();
        }

        public static TaskDialogResult ShowDialog(this StdViewModel viewModel, TaskDialog taskDialog)
        {
            // The owner is looked up from the task dialog's own view model.
            Window owner = FindOwnerWindow(viewModel);

            // WindowInteropHelper rejects a null owner, so the handle is set only when a window is found.
            if (owner != null)
                taskDialog.OwnerWindowHandle = new WindowInteropHelper(owner).Handle;

            return taskDialog.Show();
        }

        private static Window FindOwnerWindow(object viewModel)
        {
            if (viewModel != null)
            {
                // SingleOrDefault throws if two windows share this DataContext.
                Window window = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.DataContext == viewModel);

                if (window == null)
                {
                    // Runs only when no window's DataContext matches, and scans every descendant
                    // of each window.
                    window = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => FindChildren<FrameworkElement>(w).Any(frameworkElement => frameworkElement.DataContext == viewModel));
                    
                    if (window != null)
                        return window;
                }
                else return window;
            }
            // Reached for a null view model or no match, and gives null when no window is active.
            return Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);
        }
        private static IEnumerable<T> FindChildren<T>(DependencyObject depObj) where T : class
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);

                    // Each match is yielded before its descendants, giving a lazy depth-first
                    // pre-order walk that also descends through non-matching children.
                    if (child != null && child is T)
                        yield return child as T;
                    foreach (T childOfChild in FindChildren<T>(child))
                        yield return childOfChild;
                }
            }
        }
    }
}
