/*
 * Lets the user pick a BasisDto, a basis type plus a year, either inline through
 * BasisSelectorControl or in the BasisSelector dialog shown in BasisSelectorWindow. The control
 * keeps Basis as a two-way dependency property and exposes SelectedDate and Type as views derived
 * from it. Setting either view builds a new BasisDto from the changed part and the other part's
 * current value. The dialog view model holds the chosen basis, an optional list of offered bases
 * and, when months are enabled, a month range stored as dates in the year 2000. Its default action
 * closes the dialog with a true result.
 */
#nullable disable

using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Markup;

namespace Telrovik.Client.Business.Controlling
{
	internal class BasisSelectorControl : Control, INotifyPropertyChanged
	{
		/// <summary>
		/// Loaded once and shared by every instance; the constructor only looks up the template by
		/// key.
		/// </summary>
		private static readonly ResourceDictionary resources = new ResourceDictionary { Source = new Uri("/telroVik;component/Business/Controlling/BasisSelector.xaml", UriKind.Relative) };

		public BasisSelectorControl()
		{
			Template = (ControlTemplate)resources["BasisSelectorTemplate"];
		}

		/// <summary>
		/// Two-way by default, so a bound Basis receives the user's picks without Mode=TwoWay, and
		/// the callback runs even when a binding sets the value past the CLR setter.
		/// </summary>
		public static readonly DependencyProperty BasisProperty = DependencyProperty.Register(
			nameof(Basis),
			typeof(BasisDto),
			typeof(BasisSelectorControl),
			new FrameworkPropertyMetadata
			{
				BindsTwoWayByDefault = true,
				PropertyChangedCallback = OnBasisPropertyChanged
			});

		public BasisDto Basis
		{
			get => (BasisDto)GetValue(BasisProperty);
			set
			{
				if (Basis == value)
					return;
				SetValue(BasisProperty, value);
				OnPropertyChanged(nameof(SelectedDate));
				OnPropertyChanged(nameof(Type));
				OnPropertyChanged(nameof(Basis));
			}
		}

		/// <summary>
		/// Re-raises SelectedDate and Type for every change of Basis, so views bound to the derived
		/// properties refresh.
		/// </summary>
		private static void OnBasisPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var sender = (BasisSelectorControl)d;
			sender.OnPropertyChanged(nameof(SelectedDate));
			sender.OnPropertyChanged(nameof(Type));
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

		public DateTime SelectedDate
		{
			// Only the year of Basis survives: Year 2023 gives 1 January 2023, and with no Basis
			// the getter returns DateTime.Now.
			get => Basis == null ? DateTime.Now : new DateTime(Basis.Year, 1, 1);
			set
			{
				// The full date is compared, so picking 15 June of the current basis year still
				// differs from 1 January and rebuilds Basis with the same year.
				if (DateTime.Equals(SelectedDate, value))
					return;
				UpdateBasis(value);
				OnPropertyChanged(nameof(SelectedDate));
			}
		}

		public BasisDto.BasisType Type
		{
			// With no Basis the enum's default value is reported.
			get => Basis?.Type ?? default(BasisDto.BasisType);
			set
			{
				if (Type == value)
					return;
				UpdateBasis(value);
				OnPropertyChanged(nameof(Type));
			}
		}

		private void UpdateBasis(BasisDto.BasisType type) => UpdateBasis(type, SelectedDate);

		private void UpdateBasis(DateTime dateTime) => UpdateBasis(Type, dateTime);

		/// <summary>
		/// Example: type X with year 2023, then a picked date of 15 June 2025, gives new
		/// BasisDto(X, 2025); with no Basis, choosing a type takes the year from DateTime.Now.
		/// </summary>
		private void UpdateBasis(BasisDto.BasisType type, DateTime dateTime) => Basis = new BasisDto(type, dateTime.Year);

		public IEnumerable<EnumerationExtension.EnumerationMember> Types { get; } = new EnumerationExtension(typeof(BasisDto.BasisType))
			.ProvideValue(null) as IEnumerable<EnumerationExtension.EnumerationMember>;
	}

	[CorrespondingView(typeof(BasisSelectorWindow))]
	internal class BasisSelector : DialogViewModel
	{
		public BasisSelector(BasisDto initialBasis, bool withMonths = false, int monthFrom = 1, int monthUntil = 12) : this(withMonths, monthFrom, monthUntil)
		{
			SelectedBasis = initialBasis;
		}

		/// <summary>
		/// The first offered basis is preselected; an empty list leaves the selection null.
		/// </summary>
		public BasisSelector(IEnumerable<BasisDto> availableBases, bool withMonths = false, int monthFrom = 1, int monthUntil = 12) : this(withMonths, monthFrom, monthUntil)
		{
			AvailableBases = availableBases;
			SelectedBasis = AvailableBases.FirstOrDefault();
		}

		/// <summary>
		/// Without months, the range keeps its January to December defaults; month values outside 1
		/// to 12 make the DateTime constructor throw.
		/// </summary>
		private BasisSelector(bool withMonths, int monthFrom, int monthUntil)
		{
			WithMonths = withMonths;
			if (WithMonths)
			{
				MonthFrom = monthFrom;
				MonthUntil = monthUntil;
			}
		}

		public IEnumerable<BasisDto> AvailableBases { get; }

		/// <summary>
		/// The year 2000 only carries the month: twelve dates, one for the first of each month.
		/// </summary>
		public IEnumerable<DateTime> Months { get; } = Enumerable
			.Range(1, 12)
			.Select(m => new DateTime(2000, m, 1))
			.ToArray();

		private BasisDto selectedBasis;
		private DateTime minSelectedDate = new DateTime(2000, 1, 1);
		private DateTime maxSelectedDate = new DateTime(2000, 12, 1);

		public BasisDto SelectedBasis
		{
			get => selectedBasis;
			set
			{
				if (selectedBasis == value)
					return;
				selectedBasis = value;
				OnPropertyChanged();
			}
		}

		public bool WithMonths { get; }

		/// <summary>
		/// MonthFrom is read from this date, so both change notifications are raised together.
		/// </summary>
		public DateTime MinSelectedDate
		{
			get => minSelectedDate;
			set
			{
				if (DateTime.Equals(minSelectedDate, value))
					return;
				minSelectedDate = value;
				OnPropertyChanged(nameof(MonthFrom));
				OnPropertyChanged();
			}
		}

		public DateTime MaxSelectedDate
		{
			get => maxSelectedDate;
			set
			{
				if (DateTime.Equals(maxSelectedDate, value))
					return;
				maxSelectedDate = value;
				OnPropertyChanged(nameof(MonthUntil));
				OnPropertyChanged();
			}
		}

		public int MonthFrom
		{
			get => MinSelectedDate.Month;
			protected set
			{
				if (MonthFrom == value)
					return;
				// Goes through MinSelectedDate, which also raises MonthFrom.
				MinSelectedDate = new DateTime(2000, value, 1);
				OnPropertyChanged();
			}
		}

		public int MonthUntil
		{
			get => MaxSelectedDate.Month;
			protected set
			{
				if (MonthUntil == value)
					return;
				MaxSelectedDate = new DateTime(2000, value, 1);
				OnPropertyChanged();
			}
		}

		protected override void DefaultAction(object parameter)
		{
			// ShowDialog callers read this true result as confirmation.
			DialogResult = true;
			CloseAction();
		}
	}

	/// <summary>
	/// Interaction logic for BasisSelectorWindow.xaml
	/// </summary>
	public partial class BasisSelectorWindow : DialogWindow
	{
		public BasisSelectorWindow()
		{
			InitializeComponent();
		}
	}
}
