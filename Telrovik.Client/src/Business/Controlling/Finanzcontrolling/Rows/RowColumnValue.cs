/*
 * Holds one cell's value and plan comment with change notification, and defines the observable
 * collection of rows that the views bind to.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows
{
    /// <summary>
    /// Value of one row in one column, with the plan comment placed there.
    /// </summary>
    public class RowColumnValue : ViewModel
    {
        private decimal? value;
        private PlankommentarDto kommentar;

        public decimal? Value
        {
            get => value;
            set
            {
                // Comparing decimal? with == treats two nulls as equal, so a notification is
                // raised only on a real change, including to or from null.
                if (this.value == value)
                    return;
                this.value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        public PlankommentarDto Kommentar
        {
            get => kommentar;
            set
            {
                if (Equals(kommentar, value))
                    return;
                kommentar = value;
                OnPropertyChanged(nameof(Kommentar));
            }
        }
    }

    /// <summary>
    /// PivotAnalysis creates a new RowList from a row sequence on every rebuild and replaces the
    /// whole list instead of editing it.
    /// </summary>
    public class RowList : ObservableCollection<Row>
    {
        public RowList()
        {
        }

        public RowList(IEnumerable<Row> rows) : base(rows)
        {
        }
    }
}
