/*
 * Shows WPF windows and task dialogs with an owner found from a view model. The generic ShowDialog
 * creates a window of type T, sets the view model as its DataContext and shows it modally. The
 * TaskDialog overload passes the owner's native handle instead. FindOwnerWindow first looks for a
 * window whose DataContext is the view model. Next it looks for a window with any visual
 * descendant bound to that view model. Last, it falls back to the active window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Agents.D3RechnungAgent.Configurator.Wpf
{
    internal static class DialogExtensions
    {
        public static bool? ShowDialog<T>(this ViewModel viewModel, object ownerViewModel) where T : Window, new()
        {
            var window = new T
            {
                Owner = FindOwnerWindow(ownerViewModel),
                DataContext = viewModel,
            };

            return window.ShowDialog();
        }

        public static TaskDialogResult ShowDialog(this ViewModel viewModel, TaskDialog taskDialog)
        {
            var owner = FindOwnerWindow(viewModel);
            // A zero handle leaves the task dialog without an owner window.
            taskDialog.OwnerWindowHandle = owner != null ? new WindowInteropHelper(owner).Handle : System.IntPtr.Zero;

            return taskDialog.Show();
        }

        private static Window FindOwnerWindow(object viewModel)
        {
            if (viewModel != null)
            {
                // SingleOrDefault throws if more than one window matches, so at most one window
                // may use a given view model as its DataContext.
                var window = Application.Current.Windows.Cast<Window>()
                    .SingleOrDefault(x => x.DataContext == viewModel);
                if (window == null)
                {
                    var container = Application.Current.Windows
                        .OfType<Window>()
                        .SingleOrDefault(w => FindChildren<FrameworkElement>(w).Any(frameworkElement => frameworkElement.DataContext == viewModel));
                    if (container != null)
                    {
                        return container;
                    }
                }
                else
                {
                    return window;
                }
            }

            return Application.Current.Windows.Cast<Window>()
                .SingleOrDefault(x => x.IsActive);
        }

        /// <summary>
        /// Walks the whole visual tree lazily and depth first, yielding each matching element
        /// before its own descendants.
        /// </summary>
        private static IEnumerable<T> FindChildren<T>(DependencyObject depObj) where T : class
        {
            if (depObj != null)
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); ++i)
                {
                    var child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return child as T;
                    }

                    foreach (var childOfChild in FindChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
