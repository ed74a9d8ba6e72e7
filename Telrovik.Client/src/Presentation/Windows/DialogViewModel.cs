using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.Windows
{
    /// <summary>
    /// View model of a modal dialog. The dialog's view is named by <see cref="CorrespondingViewAttribute"/>;
    /// the default command runs <see cref="DefaultAction"/>, the cancel command closes without result.
    /// </summary>
    internal abstract class DialogViewModel : ViewModel
    {
        private bool? dialogResult;

        protected DialogViewModel()
        {
            DefaultActionCommand = new RelayCommand(DefaultAction, CanExecute);
            CancelCommand = new RelayCommand(_ =>
            {
                DialogResult = false;
                CloseAction();
            });
            CloseAction = () => { };
        }

        public ICommand DefaultActionCommand { get; }

        public ICommand CancelCommand { get; }

        public bool? DialogResult
        {
            get => dialogResult;
            set
            {
                if (dialogResult == value)
                    return;
                dialogResult = value;
                OnPropertyChanged(nameof(DialogResult));
            }
        }

        /// <summary>
        /// Closes the shown dialog; set when the dialog is shown.
        /// </summary>
        public Action CloseAction { get; set; }

        /// <summary>
        /// Confirms the dialog; the default closes it with the result true.
        /// </summary>
        protected virtual void DefaultAction(object parameter)
        {
            DialogResult = true;
            CloseAction();
        }

        protected virtual bool CanExecute(object parameter) => !HasErrors;

        /// <summary>
        /// Called when the dialog's window has been loaded.
        /// </summary>
        public virtual void OnOpened()
        {
        }

        /// <summary>
        /// Called when the dialog's window has been closed.
        /// </summary>
        public virtual void OnClosed()
        {
        }

        /// <summary>
        /// Shows a task dialog in front of this dialog.
        /// </summary>
        public new Microsoft.WindowsAPICodePack.Dialogs.TaskDialogResult ShowDialog(Microsoft.WindowsAPICodePack.Dialogs.TaskDialog dialog) => base.ShowDialog(dialog);

        /// <summary>
        /// Shows the dialog modally in front of the owner (a view model, an element or a window)
        /// and returns its result.
        /// </summary>
        public bool? ShowDialog(object owner = null)
        {
            Window window = CreateWindow();
            Window ownerWindow = owner is ViewModel viewModel ? viewModel.OwnerWindow
                : owner is DependencyObject element ? Window.GetWindow(element)
                : OwnerWindow;
            if (ownerWindow != null && !ReferenceEquals(ownerWindow, window) && ownerWindow.IsLoaded)
                window.Owner = ownerWindow;

            window.DataContext = this;
            View = window;
            CloseAction = () =>
            {
                if (window.IsLoaded && window.DialogResult != DialogResult)
                    window.DialogResult = DialogResult;
                else
                    window.Close();
            };
            window.Loaded += (s, e) => OnOpened();
            window.Closed += (s, e) =>
            {
                OnClosed();
                View = null;
            };
            window.ShowDialog();
            return DialogResult;
        }

        private Window CreateWindow()
        {
            // Without the attribute the view is the type of the same name without "ViewModel".
            Type viewType = GetType().GetCustomAttribute<CorrespondingViewAttribute>()?.ViewType
                ?? (GetType().Name.EndsWith("ViewModel") ? GetType().Assembly.GetType(GetType().FullName.Substring(0, GetType().FullName.Length - "ViewModel".Length)) : null)
                ?? throw new InvalidOperationException($"{GetType().Name} has no corresponding view.");
            object view = Activator.CreateInstance(viewType);
            if (view is Window window)
                return window;
            return new DialogWindow { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
        }
    }
}
