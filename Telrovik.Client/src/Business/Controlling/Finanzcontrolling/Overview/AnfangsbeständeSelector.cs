/*
 * Dialog view model for choosing one basis type, Forecast, Ist or Plan, for a given year, with the
 * previous and next year exposed alongside it. The three boolean properties are views onto the
 * single Target value: each reads whether Target equals its type, and setting one to true changes
 * Target. Confirming only sets DialogResult and closes, so the caller reads Target afterwards.
 */
using System.Runtime.CompilerServices;
using static Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
	[CorrespondingView(typeof(AnfangsbeständeSelectorWindow))]
	[HelpPage("Anfangsbestände")]
	internal class AnfangsbeständeSelector : DialogViewModel
	{
        public AnfangsbeständeSelector(int currentYear)
        {
            this.CurrentYear = currentYear;
        }

        public int PreviousYear => this.CurrentYear - 1;

        public int CurrentYear { get; }

	    public int NextYear => this.CurrentYear + 1;

	    public BasisType Target
		{
			get => _target;
			protected set
			{
				if (_target == value)
				{
					return;
				}

				// Changing Target can flip up to two of the flags, so all three flags and Target
				// itself are notified.
				_target = value;
				OnPropertyChanged(nameof(IsForecast));
				OnPropertyChanged(nameof(IsIst));
				OnPropertyChanged(nameof(IsPlan));
				OnPropertyChanged(nameof(Target));
			}
		}

		public bool IsForecast
		{
			get => Target == BasisType.Forecast;
			set
			{
				if (IsForecast == value)
				{
					return;
				}

				SetValue(value, BasisType.Forecast);
				OnPropertyChanged(nameof(IsForecast));
			}
		}

		public bool IsIst
		{
			get => Target == BasisType.Ist;
			set
			{
				if (IsIst == value)
				{
					return;
				}

				SetValue(value, BasisType.Ist);
				OnPropertyChanged(nameof(IsIst));
			}
		}

		public bool IsPlan
		{
			get => Target == BasisType.Plan;
			set
			{
				if (IsPlan == value)
				{
					return;
				}

				SetValue(value, BasisType.Plan);
				OnPropertyChanged(nameof(IsPlan));
			}
		}

		/// <summary>
		/// Only a true value changes Target; unchecking a flag leaves Target as it was.
		/// CallerMemberName supplies the calling property's name for the notification.
		/// </summary>
		private void SetValue(bool value, BasisType type, [CallerMemberName] string propertyName = null)
		{
			if (value)
			{
				Target = type;
			}

			OnPropertyChanged(propertyName);
		}

		protected override void DefaultAction(object parameter)
		{
			DialogResult = true;
			CloseAction();
		}

		private BasisType _target;
	}
}
