/*
 * Holds the bindable fields of one history entry: a comment, an optional Until date and the
 * IsAufhebung flag. Each setter stores the value and calls the inherited OnPropertyChanged only
 * when the value actually differs, so bindings get no redundant notifications.
 */
using System;

namespace Telrovik.Client.Business.Rechnung.Preview.History
{
  internal class RückstellungHistoryItemViewModel : HistoryItemViewModel
  {
    private string comment;
    private DateTime? until;
    private bool isAufhebung;

    public string Comment
    {
      get
      {
        return this.comment;
      }
      set
      {
        // Ordinal, case-sensitive comparison in which two nulls count as equal, so setting null on
        // an already null comment raises nothing.
        if (string.Equals(this.comment, value, StringComparison.Ordinal))
          return;
        this.comment = value;
        this.OnPropertyChanged(nameof (Comment));
      }
    }

    public DateTime? Until
    {
      get
      {
        return this.until;
      }
      set
      {
        // Nullable.Equals counts two nulls as equal and compares the dates only when both have a
        // value.
        if (Nullable.Equals<DateTime>(this.until, value))
          return;
        this.until = value;
        this.OnPropertyChanged(nameof (Until));
      }
    }

    public bool IsAufhebung
    {
      get
      {
        return this.isAufhebung;
      }
      set
      {
        if (this.isAufhebung == value)
          return;
        this.isAufhebung = value;
        this.OnPropertyChanged(nameof (IsAufhebung));
      }
    }

    public RückstellungHistoryItemViewModel()
    {
    }
  }
}
