/*
 * Holds the bindable fields of a history entry for a changed value: the property name, the raw new
 * value, old and new display texts, and the IsAufteilung flag. Each setter raises
 * OnPropertyChanged only when the stored value changes.
 */
using System;

namespace Telrovik.Client.Business.Rechnung.Preview.History
{
  internal class ValueChangedItemViewModel : HistoryItemViewModel
  {
    private string property;
    private object newValue;
    private string oldValueText;
    private string newValueText;
    private bool isAufteilung;

    public string Property
    {
      get
      {
        return this.property;
      }
      set
      {
        if (string.Equals(this.property, value, StringComparison.Ordinal))
          return;
        this.property = value;
        this.OnPropertyChanged(nameof (Property));
      }
    }

    public object NewValue
    {
      get
      {
        return this.newValue;
      }
      set
      {
        // object.Equals counts two nulls as equal and otherwise calls the stored value's Equals. A
        // boxed int 5 replaced by another boxed 5 therefore raises nothing, while reference types
        // without an Equals override compare by identity.
        if (object.Equals(this.newValue, value))
          return;
        this.newValue = value;
        this.OnPropertyChanged(nameof (NewValue));
      }
    }

    public string OldValueText
    {
      get
      {
        return this.oldValueText;
      }
      set
      {
        if (string.Equals(this.oldValueText, value, StringComparison.Ordinal))
          return;
        this.oldValueText = value;
        this.OnPropertyChanged(nameof (OldValueText));
      }
    }

    public string NewValueText
    {
      get
      {
        return this.newValueText;
      }
      set
      {
        // Ordinal comparison, so a text that differs only in letter case still counts as a change.
        if (string.Equals(this.newValueText, value, StringComparison.Ordinal))
          return;
        this.newValueText = value;
        this.OnPropertyChanged(nameof (NewValueText));
      }
    }

    public bool IsAufteilung
    {
      get
      {
        return this.isAufteilung;
      }
      set
      {
        if (this.isAufteilung == value)
          return;
        this.isAufteilung = value;
        this.OnPropertyChanged(nameof (IsAufteilung));
      }
    }

    public ValueChangedItemViewModel()
    {
    }
  }
}
