/*
 * Provides column selector dialogs that edit a basis column definition. The user picks a basis,
 * and ApplyColumnDefinition stores its type and its year as an offset from the system year. The
 * month variant also keeps a month range whose start never lies after its end. Any change to the
 * basis or the months rebuilds the preview headers.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Column dialog with a basis choice; the basis year is stored as offset from the system year.
    /// </summary>
    internal abstract class BasisColumnSelector<T> : ColumnSelector<T> where T : BasisColumnDefinition, new()
    {
        private BasisDto selectedBasis;

        protected BasisColumnSelector(int systemYear, bool editMode = false) : base(systemYear, editMode)
        {
            // New columns start on the plan basis of the system year.
            SelectedBasis = new BasisDto(BasisDto.BasisType.Plan, systemYear);
        }

        protected BasisColumnSelector(int systemYear, T columnDefinition) : base(systemYear, columnDefinition)
        {
            // When editing, the basis is rebuilt from the definition's type and offset for the
            // current system year.
            SelectedBasis = columnDefinition.GetBasis(systemYear);
        }

        public BasisDto SelectedBasis
        {
            get => selectedBasis;
            set
            {
                // Setting the same basis again raises no change and does not rebuild the headers.
                if (Equals(selectedBasis, value))
                    return;
                selectedBasis = value;
                OnPropertyChanged(nameof(SelectedBasis));
                OnSelectedBasisChanged();
            }
        }

        protected virtual void OnSelectedBasisChanged()
        {
            UpdateHeader();
            UpdateFormattedHeader();
        }

        public override void ApplyColumnDefinition(T columnDefinition)
        {
            base.ApplyColumnDefinition(columnDefinition);
            // Called from the base constructor before a basis is chosen.
            if (SelectedBasis == null)
                return;
            columnDefinition.BasisType = SelectedBasis.Type;
            // Only the distance to the system year is stored. A basis one year after the system
            // year becomes offset 1 and moves along when the system year changes.
            columnDefinition.SystemYearOffset = SelectedBasis.Year - systemYear;
        }
    }

    /// <summary>
    /// Basis column dialog that also limits the column to a range of months.
    /// </summary>
    internal abstract class MonthColumnSelector<T> : BasisColumnSelector<T> where T : ColumnDefinitionWithMonth, new()
    {
        /// <summary>
        /// A new column covers the entire year, with January to December preselected for when the
        /// user narrows it.
        /// </summary>
        private bool isEntireYear = true;
        private int monthFrom = 1;
        private int monthUntil = 12;

        protected MonthColumnSelector(int systemYear, bool editMode = false) : base(systemYear, editMode)
        {
        }

        /// <summary>
        /// The months the period can start and end with.
        /// </summary>
        public IEnumerable<AdjustPeriod.MonthItem> MonthItems { get; } = Enumerable.Range(1, 12).Select(m => new AdjustPeriod.MonthItem(m)).ToArray();

        public bool IsEntireYear
        {
            get => isEntireYear;
            set
            {
                if (isEntireYear == value)
                    return;
                isEntireYear = value;
                OnPropertyChanged(nameof(IsEntireYear));
                OnMonthPeriodChanged();
            }
        }

        /// <summary>
        /// Moving From past Until drags Until along, and the other way round.
        /// </summary>
        public int MonthFrom
        {
            get => monthFrom;
            set
            {
                if (monthFrom == value)
                    return;
                monthFrom = value;
                OnPropertyChanged(nameof(MonthFrom));
                // The range stays ordered. With 3 to 5, setting From to 8 also moves Until to 8,
                // so the column covers month 8 only.
                if (monthUntil < monthFrom)
                    MonthUntil = monthFrom;
                OnMonthPeriodChanged();
            }
        }

        public int MonthUntil
        {
            get => monthUntil;
            set
            {
                if (monthUntil == value)
                    return;
                monthUntil = value;
                OnPropertyChanged(nameof(MonthUntil));
                if (monthFrom > monthUntil)
                    MonthFrom = monthUntil;
                OnMonthPeriodChanged();
            }
        }

        protected void LoadMonthPeriod(MonthPeriod monthPeriod)
        {
            if (monthPeriod != null)
            {
                // From is set before Until. Loading 6 to 9 over 1 to 2 first drags Until to 6, and
                // then Until becomes 9, giving the stored range.
                MonthFrom = monthPeriod.From;
                MonthUntil = monthPeriod.Until;
            }
            // Without a stored period the previous month choice stays in place, but is ignored
            // while the entire year is selected.
            IsEntireYear = monthPeriod == null;
        }

        private void OnMonthPeriodChanged()
        {
            UpdateHeader();
            UpdateFormattedHeader();
        }

        public override void ApplyColumnDefinition(T columnDefinition)
        {
            base.ApplyColumnDefinition(columnDefinition);
            // The entire year is saved as a null period, not as 1 to 12.
            columnDefinition.MonthPeriod = IsEntireYear ? null : new MonthPeriod { From = MonthFrom, Until = MonthUntil };
        }
    }
}
