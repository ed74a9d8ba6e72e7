/*
 * Dialog view model that either shifts the year offset of the passed overview columns or rewrites
 * their month range, changing those column objects in place when the user confirms. The
 * constructor derives the allowed year-offset range from the columns. The mode flags, YearOffset
 * and the two MonthAdjustment instances hold the user's choice. DefaultAction reads them, mutates
 * the columns through the two static helpers, sets DialogResult and closes. MonthAdjustment keeps
 * its from month no later than its until month.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    [CorrespondingView(typeof(AdjustPeriodWindow))]
    [HelpPage("Zeitraum_anpassen")]
    internal class AdjustPeriod : DialogViewModel
    {
		/// <summary>
		/// Kept by reference, because DefaultAction changes these column objects directly rather
		/// than producing new ones.
		/// </summary>
		private readonly IEnumerable<ColumnDefinition> columnDefinitionBaseViewModels;
	    /// <summary>
	    /// Month range for the mode that changes only columns which already have a month period.
	    /// </summary>
	    public MonthAdjustment MonthColumnsMonthAdjustment { get; } = new MonthAdjustment();
	    /// <summary>
	    /// Month range for the mode that changes every column that has a month period property.
	    /// </summary>
	    public MonthAdjustment AllColumnsMonthAdjustment { get; } = new MonthAdjustment();

	    public AdjustPeriod(int systemYear, IEnumerable<ColumnDefinition> columnDefinitionBaseViewModels)
        {
			this.columnDefinitionBaseViewModels = columnDefinitionBaseViewModels;

            IsSystemYearOffsetAdjustment = true;

		    // The bounds keep each column's resulting year inside the DateTime year range. With
		    // system year 100 and column offsets 0 and -2, the years are 100 and 98, so
		    // MinimumYearOffset is 1 - 98 = -97 and MaximumYearOffset is 9999 - 100 - 1 = 9898.
		    // The column sequence must not be empty, since Min and Max throw on an empty sequence.
		    var obtainableYears = columnDefinitionBaseViewModels.Select(c => systemYear + c.SystemYearOffset).ToArray();
		    int minimumYear = obtainableYears.Min();
		    int maximumYear = obtainableYears.Max();
			
		    MinimumYearOffset = -minimumYear + DateTime.MinValue.Year;
		    MaximumYearOffset = DateTime.MaxValue.Year - maximumYear - 1;
		}

        protected override void DefaultAction(object parameter)
		{
			// Lazy filter over the columns that carry a month period; both month modes enumerate
			// it.
			var columnDefinition = columnDefinitionBaseViewModels.OfType<ColumnDefinitionWithMonth>();

			// The flags are checked in this order and only the first true one is applied. If none
			// is true, nothing changes, but the dialog still closes with a positive result.
			if (IsSystemYearOffsetAdjustment)
			{
				AdjustSystemYearOffset(columnDefinitionBaseViewModels, YearOffset);
			}
			else if(IsMonthColumnsAdjustment)
			{
				int monthFrom = MonthColumnsMonthAdjustment.SelectedMonthFrom.Month;
				int monthUntil = MonthColumnsMonthAdjustment.SelectedMonthUntil.Month;
				// Only columns whose period is already set are touched, so columns covering the
				// whole year (null period) stay as they are.
				AdjustMonthPeriod(columnDefinition.Where(vm => vm.MonthPeriod != null), monthFrom, monthUntil);
			}
			else if(IsAllColumnsMonthAdjustment)
			{
				int monthFrom = AllColumnsMonthAdjustment.SelectedMonthFrom.Month;
				int monthUntil = AllColumnsMonthAdjustment.SelectedMonthUntil.Month;
				AdjustMonthPeriod(columnDefinition, monthFrom, monthUntil);
			}
			else if(IsAllColumnsEntireYearAdjustment)
			{
				// Months 1 to 12 make AdjustMonthPeriod store null, the whole-year representation.
				AdjustMonthPeriod(columnDefinition, 1, 12);
			}

			DialogResult = true;
			CloseAction();
		}

		/// <summary>
		/// Adds to each column's current offset rather than replacing it, so 0 leaves all columns
		/// unchanged and -1 moves each one back a year.
		/// </summary>
		private static void AdjustSystemYearOffset(IEnumerable<ColumnDefinition> columnDefinitionViewModels, int yearOffset)
		{
			foreach (var columnDefinition in columnDefinitionViewModels)
			{
				columnDefinition.SystemYearOffset += yearOffset;
			}
		}

		private static void AdjustMonthPeriod(IEnumerable<ColumnDefinitionWithMonth> columnDefinitionViewModels, int monthFrom, int monthUntil)
		{
			foreach (var columnDefinition in columnDefinitionViewModels)
			{
				// A full 1 to 12 range is stored as null, the same value the month-columns mode
				// treats as a whole-year column and skips.
				if (monthFrom == 1 && monthUntil == 12)
				{
					columnDefinition.MonthPeriod = null;
				}
				else
				{
					// Each column gets its own MonthPeriod instance, so a later change to one
					// column's period does not reach the others.
					columnDefinition.MonthPeriod = new MonthPeriod
					{
						From = monthFrom,
						Until = monthUntil
					};
				}
			}
		}

		#region

	    public bool IsSystemYearOffsetAdjustment
	    {
		    get => _isSystemYearOffsetAdjustment;
		    set
		    {
			    if(_isSystemYearOffsetAdjustment == value)
				{
				    return;
			    }
			    _isSystemYearOffsetAdjustment = value;
			    OnPropertyChanged(nameof(IsSystemYearOffsetAdjustment));
		    }
	    }

		public bool IsMonthColumnsAdjustment
		{
			get => _isMonthColumnsAdjustment;
			set
			{
				if (_isMonthColumnsAdjustment == value)
				{
					return;
				}
				_isMonthColumnsAdjustment = value;
				OnPropertyChanged(nameof(IsMonthColumnsAdjustment));
			}
		}

		public bool IsAllColumnsMonthAdjustment
		{
			get => _isAllColumnsMonthAdjustment;
			set
			{
				if (_isAllColumnsMonthAdjustment == value)
				{
					return;
				}
				_isAllColumnsMonthAdjustment = value;
				OnPropertyChanged(nameof(IsAllColumnsMonthAdjustment));
			}
		}

		public bool IsAllColumnsEntireYearAdjustment
		{
			get => _isAllColumnsEntireYearAdjustment;
			set
			{
				if (_isAllColumnsEntireYearAdjustment == value)
				{
					return;
				}
				_isAllColumnsEntireYearAdjustment = value;
				OnPropertyChanged(nameof(IsAllColumnsEntireYearAdjustment));
			}
		}

	    public int YearOffset
	    {
		    get => _yearOffset;
		    set
		    {
			    if(_yearOffset == value)
				{
				    return;
			    }
			    _yearOffset = value;
			    OnPropertyChanged(nameof(YearOffset));
		    }
	    }

	    public int MinimumYearOffset
		{
			get => _minimumYearOffset;
			set
			{
				if (_minimumYearOffset == value)
				{
					return;
				}
				_minimumYearOffset = value;
				OnPropertyChanged(nameof(MinimumYearOffset));
			}
		}

		public int MaximumYearOffset
		{
			get => _maximumYearOffset;
			set
			{
				if (_maximumYearOffset == value)
				{
					return;
				}
				_maximumYearOffset = value;
				OnPropertyChanged(nameof(MaximumYearOffset));
			}
		}

		public class MonthAdjustment : ViewModel
		{
			private MonthItem selectedMonthFrom;
			private MonthItem selectedMonthUntil;

			/// <summary>
			/// The twelve items for months 1 to 12 are created once per instance. The selected
			/// values are references into this array, and since MonthItem does not override Equals,
			/// the setters' equality checks compare those references.
			/// </summary>
			public IEnumerable<MonthItem> MonthItems { get; } = Enumerable.Range(1, 12).Select(m => new MonthItem(m)).ToArray();

            public MonthAdjustment()
			{
				// The until field is still null at this point, so the lifted comparison in the
				// from setter is false and nothing is clamped; the following assignment of month
				// 12 is not clamped either.
				SelectedMonthFrom = MonthItems.First();
				SelectedMonthUntil = MonthItems.Last();
			}

			public MonthItem SelectedMonthFrom
			{
				get => selectedMonthFrom;

				set
				{
					if (Equals(selectedMonthFrom, value))
					{
						return;
					}

					selectedMonthFrom = value;
					OnPropertyChanged(nameof(SelectedMonthFrom));

					// Keeps from no later than until by dragging until along: with from 3 and
					// until 5, choosing 7 as from sets until to 7 too. The until setter then sees
					// equal months and does not call back.
					if (selectedMonthFrom.Month > selectedMonthUntil?.Month)
					{
						SelectedMonthUntil = selectedMonthFrom;
					}
				}
			}

			public MonthItem SelectedMonthUntil
			{
				get => selectedMonthUntil;

				set
				{
					if (Equals(selectedMonthUntil, value))
					{
						return;
					}

					selectedMonthUntil = value;
					OnPropertyChanged(nameof(SelectedMonthUntil));

					// Mirror of the from rule: an until earlier than from pulls from back to the
					// same month.
					if (selectedMonthUntil.Month < selectedMonthFrom?.Month)
					{
						SelectedMonthFrom = selectedMonthUntil;
					}
				}
			}
		}

		public class MonthItem
		{
			public MonthItem(int month)
			{
				Month = month;
			}

			public int Month { get; }

			/// <summary>
			/// The view shows the month's name in the current culture instead of its number.
			/// </summary>
			public override string ToString() => CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(Month);
		}

		#endregion
		#region Fields
		private bool _isSystemYearOffsetAdjustment;
		private bool _isMonthColumnsAdjustment;
		private bool _isAllColumnsMonthAdjustment;
		private bool _isAllColumnsEntireYearAdjustment;
		private int _yearOffset;
		private int _maximumYearOffset;
		private int _minimumYearOffset;
		#endregion
	}
}
