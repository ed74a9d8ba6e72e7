/*
 * View model of the row sum dialog. A capacity flag together with a unit becomes the definition's
 * nullable Unit, and a null Unit means a plain booking sum.
 */
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.RowSumColumn
{
    /// <summary>
    /// Dialog of a row sum column: it sums the booking columns of a row, or with a unit its
    /// capacity columns.
    /// </summary>
    [CorrespondingView(typeof(ColumnSelectorWindow))]
    internal class ColumnSelector : ColumnSelector<ColumnDefinition>
    {
        private bool isKapazität;
        private KapazitätUnit unit;

        public ColumnSelector(int systemYear) : base(systemYear)
        {
        }

        public ColumnSelector(int systemYear, ColumnDefinition columnDefinition) : base(systemYear, columnDefinition)
        {
            // A definition with a unit is treated as a capacity sum.
            IsKapazität = columnDefinition.Unit.HasValue;
            // Without a unit the dialog still needs a value to show, so it uses the default unit.
            Unit = columnDefinition.Unit ?? default;
        }

        public bool IsKapazität
        {
            get => isKapazität;
            set
            {
                if (isKapazität == value)
                    return;
                isKapazität = value;
                OnPropertyChanged(nameof(IsKapazität));
            }
        }

        public KapazitätUnit Unit
        {
            get => unit;
            set
            {
                if (unit == value)
                    return;
                unit = value;
                OnPropertyChanged(nameof(Unit));
            }
        }

        public override void ApplyColumnDefinition(ColumnDefinition columnDefinition)
        {
            base.ApplyColumnDefinition(columnDefinition);
            // Example: if the flag is cleared, Unit is stored as null even when a unit was picked,
            // so that unit is dropped.
            columnDefinition.Unit = IsKapazität ? Unit : null;
        }
    }
}
