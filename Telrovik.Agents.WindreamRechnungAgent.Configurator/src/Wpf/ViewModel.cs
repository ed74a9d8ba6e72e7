/*
 * Base for view models that raise property-change and validation-change notifications together.
 * Subclasses call OnPropertyChanged from their setters and supply HasErrors and the per-property
 * GetErrors. The parameterless GetErrors collects the errors of every public property by
 * reflection.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Telrovik.Agents.WindreamRechnungAgent.Configurator.Wpf
{
    /// <summary>
    /// Basisklasse für MVVM.
    /// </summary>
    abstract class ViewModel : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public abstract bool HasErrors { get; }

        public IEnumerable GetErrors()
        {
            return GetType().GetProperties().SelectMany(p => GetErrors(p.Name).OfType<object>());
        }

        public abstract IEnumerable GetErrors(string propertyName);

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a setter can call this without
        /// an argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            // GetErrors() liefert unter Umständen nach der Änderung eines Werts ein anderes Ergebnis
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
