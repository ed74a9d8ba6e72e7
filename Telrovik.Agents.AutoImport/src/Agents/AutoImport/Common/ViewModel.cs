/*
 * Tracks property-change notifications and per-property validation errors for view models. Each
 * refresh re-reads one property by reflection, checks its ValidationAttribute rules, appends any
 * subclass-supplied custom errors, and stores the result under the property name.
 * OnPropertyChanged refreshes that entry before raising both events, so handlers reading GetErrors
 * or HasErrors see current results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Telrovik.Agents.AutoImport.Common
{
  public abstract class ViewModel : INotifyPropertyChanged, INotifyDataErrorInfo
  {
    // Events
    public event PropertyChangedEventHandler PropertyChanged;
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    // Fields
    private readonly IDictionary<string, IEnumerable<string>> errors = new Dictionary<string, IEnumerable<string>>();

    // Constructors
    protected ViewModel()
    {
      // This runs before any derived constructor body, so GetCustomErrors overrides see derived
      // fields still at their defaults.
      RefreshErrors();
    }

    // Methods
    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      RefreshErrors(propertyName);
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
    }

    // Properties
    public bool HasErrors { get { return errors.Any(kv => kv.Value.Any()); } }
    protected IEnumerable AllErrors { get { return errors.SelectMany(kv => kv.Value); } }

    // INotifyDataErrorInfo Methods
    public IEnumerable GetErrors(string propertyName)
    {
      IEnumerable<string> errorsForName;
      // A null, empty or never-validated name yields an empty sequence, not whole-object errors.
      return string.IsNullOrEmpty(propertyName) || !errors.TryGetValue(propertyName, out errorsForName) ? Enumerable.Empty<object>() : errorsForName;
    }

    // Methods
    private void RefreshErrors(string propertyName)
    {
      PropertyInfo pi = GetType().GetProperty(propertyName);
      object value = pi.GetValue(this);
      // The list is replaced, not merged, and ToArray stores a snapshot; a failed Required rule
      // plus one custom error stores two messages.
      errors[propertyName] = pi
      .GetCustomAttributes<ValidationAttribute>()
        .Where(a => !a.IsValid(value))
        .Select(a => a.FormatErrorMessage(propertyName))
        .Concat(GetCustomErrors(propertyName))
        .ToArray();
    }

    protected internal void RefreshErrors()
    {
      foreach (PropertyInfo pi in GetType().GetProperties())
      {
        RefreshErrors(pi.Name);
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(pi.Name));
      }
    }

    /// <summary>
    /// Subclasses override this for rules that attributes cannot express.
    /// </summary>
    protected virtual IEnumerable<string> GetCustomErrors(string propertyName)
    {
      return Enumerable.Empty<string>();
    }
  }
}
