/*
 * View model of the capacity column dialog. It adds a unit to the basis and header handled by the
 * base selector. The unit is loaded from an existing definition and written back in
 * ApplyColumnDefinition.
 */
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.KapazitätColumn
{
    /// <summary>
    /// Dialog of a capacity column: basis, unit and header.
    /// </summary>
    [CorrespondingView(typeof(ColumnSelectorWindow))]
    internal class ColumnSelector : BasisColumnSelector<ColumnDefinition>
    {
        private KapazitätUnit unit;

        public ColumnSelector(int systemYear) : base(systemYear)
        {
            // Only a new column computes its default header here; an existing definition keeps the
            // header it already has.
            UpdateHeader();
        }

        public ColumnSelector(int systemYear, ColumnDefinition columnDefinition) : base(systemYear, columnDefinition)
        {
            Unit = columnDefinition.Unit;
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
            // The base fields are applied first, then the unit is set on the definition.
            columnDefinition.Unit = Unit;
        }
    }
}
