/*
 * Keeps a comparison basis, whether the delta shows as absolute or as a percentage, and the sum
 * that the injected loader returns for that basis. Changing Basis through the property,
 * SetBasisCommand or the BasisSelector dialog starts a new load. The opener callback opens the
 * current basis. The settings store the basis type, its year relative to yearOffset and the
 * percentage flag. RestoreSettings writes them back without loading, so a caller uses RefreshAsync
 * afterwards.
 */
#nullable disable

using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.Settings.ViewModelSettings;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using static Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto;

namespace Telrovik.Client.Business.Controlling
{

	internal class ComparisonContainer : ViewModel
	{
		private const string ComparisonBasisTypeKey = "ComparisonBasis.Type";
		private const string ComparisonBasisYearKey = "ComparisonBasis.RelativeYear";
		private const string ComparisonRelativeKey = "ComparisonIsRelative";

		private readonly ViewModel owner;
		private readonly Func<BasisDto, Task<decimal?>> loader;
		private readonly Func<BasisDto, Task> opener;
		private readonly int yearOffset;
		private BasisDto basis;
		private DeltaType deltaType;
		private decimal? sum;

		/// <summary>
		/// Only owner is checked for null; loader and opener are stored as given. The chained
		/// private constructor creates the commands.
		/// </summary>
		public ComparisonContainer(ViewModel owner, Func<BasisDto, Task<decimal?>> loader, Func<BasisDto, Task> opener, int yearOffset, BasisDto defaultBasis, params BasisDto[] bases) : this()
		{
			this.owner = owner ?? throw new ArgumentNullException(nameof(owner));
			this.loader = loader;
			this.opener = opener;
			this.yearOffset = yearOffset;
			basis = defaultBasis;
			Bases = bases;
		}

		private ComparisonContainer()
		{
			OpenBasisCommand = new RelayCommand(OnOpenBasis);
			SetBasisCommand = new RelayCommand(OnSetBasis);
			SetTypeCommand = new RelayCommand(OnSetType);
		}

		public void AddSettings(ViewModelSettings settings)
		{
			settings.CriteriaPropertyValues.Add(new ViewModelSettingsPropertyValue { PropertyName = ComparisonBasisTypeKey, Value = (int)Basis.Type });
			// The year is stored relative to yearOffset: an offset of 2024 and Basis.Year 2022
			// store -2, and restoring adds the offset back. Basis must not be null here.
			settings.CriteriaPropertyValues.Add(new ViewModelSettingsPropertyValue { PropertyName = ComparisonBasisYearKey, Value = Basis.Year - yearOffset });
			settings.CriteriaPropertyValues.Add(new ViewModelSettingsPropertyValue { PropertyName = ComparisonRelativeKey, Value = (Type == DeltaType.Percentage) });
		}

		public void RestoreSettings(ViewModelSettings settings)
		{
			// Both type and year must be present, otherwise the basis is kept. The field is
			// assigned directly, so no load starts.
			if (settings.TryGetCriteriaPropertyValue(ComparisonBasisTypeKey, out int basisType) && settings.TryGetCriteriaPropertyValue(ComparisonBasisYearKey, out int basisYear))
			{
				basis = new BasisDto((BasisType)basisType, yearOffset + basisYear);
				OnPropertyChanged(nameof(Basis));
			}
			if (settings.TryGetCriteriaPropertyValue(ComparisonRelativeKey, out bool relative))
			{
				Type = relative ? DeltaType.Percentage : DeltaType.Absolute;
			}
		}

		public BasisDto Basis
		{
			get => basis;
			set
			{
				if (basis == value)
					return;
				basis = value;
				OnPropertyChanged();
				// The load is not awaited, so the setter returns before Sum changes.
				LoadSum().ConfigureAwait(false);
			}
		}

		public System.Collections.Generic.IEnumerable<BasisDto> Bases { get; }

		public DeltaType Type
		{
			get => deltaType;
			set
			{
				if (deltaType == value)
					return;
				deltaType = value;
				OnPropertyChanged();
			}
		}

		public decimal? Sum
		{
			get => sum;
			protected set
			{
				if (sum == value)
					return;
				sum = value;
				OnPropertyChanged();
			}
		}

		public ICommand SetBasisCommand { get; }

		private void OnSetBasis(object parameter)
		{
			if (parameter is BasisDto selectedBasis)
			{
				if (selectedBasis != Basis)
					Basis = selectedBasis;
			}
			else
			{
				var selector = new BasisSelector(Basis);
				// A null dialog result counts as a cancel.
				if (selector.ShowDialog(owner) ?? false)
					Basis = selector.SelectedBasis;
			}
		}

		public ICommand SetTypeCommand { get; }

		/// <summary>
		/// A DeltaType parameter is applied as is. Any other parameter toggles: Percentage becomes
		/// Absolute, and every other value becomes Percentage.
		/// </summary>
		private void OnSetType(object parameter) => Type = parameter as DeltaType? ?? (Type == DeltaType.Percentage ? DeltaType.Absolute : DeltaType.Percentage);

		public ICommand OpenBasisCommand { get; }

		private async void OnOpenBasis(object parameter)
		{
			// Falls die Basis noch null ist, kann man sie auch nicht öffnen
			if (Basis != null)
				await opener(Basis);
		}

		/// <summary>
		/// Sum is cleared first, so bindings show no value while the loader runs. If loads overlap,
		/// the one that finishes last sets Sum.
		/// </summary>
		protected virtual async Task LoadSum()
		{
			Sum = null;
			Sum = await loader(Basis);
		}

		public async Task RefreshAsync() => await LoadSum();
	}
}
