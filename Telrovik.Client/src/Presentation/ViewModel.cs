using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Presentation
{
    /// <summary>
    /// Base of all view models: change notification and dialogs owned by the window that shows the
    /// view model.
    /// </summary>
    public abstract class ViewModel : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// The element that currently shows this view model, set by the window or docking host.
        /// </summary>
        internal FrameworkElement View { get; set; }

        /// <summary>
        /// The window owning dialogs opened from this view model: the view's window, else the
        /// active window of the application.
        /// </summary>
        internal Window OwnerWindow =>
            (View != null ? Window.GetWindow(View) : null)
            ?? Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)
            ?? Application.Current?.MainWindow;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public void OnPropertyChanged(string propertyName, string otherPropertyName, params string[] morePropertyNames)
        {
            OnPropertyChanged(propertyName);
            OnPropertyChanged(otherPropertyName);
            foreach (string name in morePropertyNames)
                OnPropertyChanged(name);
        }

        /// <summary>
        /// Tells the view that the errors of the property changed.
        /// </summary>
        protected void OnErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasErrors)));
        }

        /// <summary>
        /// The errors of all public properties.
        /// </summary>
        protected IEnumerable<string> GetValidationErrors() =>
            GetType().GetProperties().SelectMany(p => GetErrors(p.Name).Cast<object>().Select(e => e.ToString())).ToArray();

        /// <summary>
        /// Shows the errors of all properties in the view; true when there are none.
        /// </summary>
        protected bool Validate()
        {
            foreach (PropertyInfo property in GetType().GetProperties())
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(property.Name));
            return !GetValidationErrors().Any();
        }

        /// <summary>
        /// True when any public property fails one of its validation attributes.
        /// </summary>
        public virtual bool HasErrors => GetType().GetProperties().Any(p => GetErrors(p.Name).Cast<object>().Any());

        /// <summary>
        /// The messages of the validation attributes the property's current value fails; none for
        /// an unknown name or the whole object.
        /// </summary>
        public virtual IEnumerable GetErrors(string propertyName)
        {
            PropertyInfo property = string.IsNullOrEmpty(propertyName) ? null : GetType().GetProperty(propertyName);
            if (property == null || property.GetIndexParameters().Length > 0)
                return Enumerable.Empty<string>();
            var attributes = property.GetCustomAttributes<ValidationAttribute>().ToArray();
            if (attributes.Length == 0)
                return Enumerable.Empty<string>();
            object value = property.GetValue(this);
            return attributes.Where(a => !a.IsValid(value)).Select(a => a.FormatErrorMessage(propertyName)).ToArray();
        }

        /// <summary>
        /// Shows a task dialog in front of the owner window and returns the button chosen.
        /// </summary>
        public TaskDialogResult ShowDialog(TaskDialog dialog)
        {
            Window owner = OwnerWindow;
            if (owner != null)
                dialog.OwnerWindowHandle = new WindowInteropHelper(owner).Handle;
            return dialog.Show();
        }
    }
}
