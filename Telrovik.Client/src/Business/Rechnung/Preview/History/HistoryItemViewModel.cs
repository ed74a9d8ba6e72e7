using System;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Rechnung.Preview.History
{
  /// <summary>
  /// Base of the entries in the history of an invoice or split: who did something, and when.
  /// </summary>
  internal abstract class HistoryItemViewModel : ViewModel
  {
    private PersonListDto person;
    private DateTime date;

    public PersonListDto Person
    {
      get => this.person;
      set
      {
        if (Equals(this.person, value))
          return;
        this.person = value;
        this.OnPropertyChanged(nameof(Person));
      }
    }

    public DateTime Date
    {
      get => this.date;
      set
      {
        if (this.date == value)
          return;
        this.date = value;
        this.OnPropertyChanged(nameof(Date));
      }
    }
  }
}
