/*
 * Base view model for a window that lists planning bookings which could not be transferred from a
 * source to a target, showing each booking's validation errors and cost type. Subclasses supply
 * the bookings through GetBuchungen, which GetListDto wraps into a list DTO. Subclasses also
 * perform the transfer in Transfer, which the default command calls after closing the window. The
 * IgnoreKTr switch refilters the loaded bookings without reloading them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Common.Changes;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
	[CorrespondingView(typeof(NonTransferableListWindow))]
	[HelpPage("Planübernahme_Fehler")]
	internal abstract class NonTransferableList : ListViewModel<PlanungsbuchungDto>
	{
		private bool _ignoreKTr;
		private Visibility _ignoreKTrVisibility;
		private BasisDto _target;

		protected NonTransferableList(BasisDto source, BasisDto target)
		{
			HasGroup("Fehler");

			this.HasProperty(o => o.ValidationErrors).As<ErrorListItem>().DisplayAs(new()
			{
				Name = "Fehler",
				GroupName = "Fehler"
			});

			this.HasProperty(o => o.Kostenart);

			this.HasColumn(o => o.Kostenart);

			Title = $"Übernahme: {source} → {target}";
			Target = target;

			DefaultCommand = new RelayCommand(_ =>
			{
				Close();
				Transfer();
			});


			ChangeNotificationCenter<PlanungsbuchungDto>.Instance.UnregisterForChanges(this);
		}

		public abstract void Transfer();

		/// <summary>
		/// The rows are the bookings themselves.
		/// </summary>
		protected override Type ItemViewModelType => typeof(PlanungsbuchungDto);

		/// <summary>
		/// A booking is hidden only when IgnoreKTr is on and the booking has a cost type with
		/// GeplanteKonkretisierung, a cost object set and exactly one validation error. For
		/// example, such a booking with two errors stays listed.
		/// </summary>
		protected override IEnumerable CreateSourceObjects() =>
			SourceDtos.Where(b => !IgnoreKTr
			                      || b.Kostenart.Kostenträgerrelevanz != Kostenträgerrelevanz.GeplanteKonkretisierung
			                      || b.Kostenträger == null
			                      || b.ValidationErrors.Count != 1);
		protected override void OnListDtoChanged()
		{
			base.OnListDtoChanged();

			// Uses the same three conditions as the filter in CreateSourceObjects, so the switch
			// is shown only when turning it on would hide at least one booking. The two conditions
			// must be changed together.
			IgnoreKTrVisibility = SourceDtos.Any(b =>
				b.Kostenart.Kostenträgerrelevanz == Kostenträgerrelevanz.GeplanteKonkretisierung
				&& b.Kostenträger != null
				&& b.ValidationErrors.Count == 1) ? Visibility.Visible : Visibility.Collapsed;
		}

		public bool IgnoreKTr
		{
			get => _ignoreKTr;
			set
			{
				if (_ignoreKTr == value)
					return;

				_ignoreKTr = value;
				OnPropertyChanged();

				// Rebuilds the rows from the already loaded SourceDtos, then notifies
				// SourceObjects and Subtitle so the count in the subtitle follows the filter.
				var collection = CreateSourceObjects();
				SetSourceObjects(collection);

				OnPropertyChanged("SourceObjects", "Subtitle");
			}
		}

		public Visibility IgnoreKTrVisibility
		{
			get => _ignoreKTrVisibility;
			private set
			{
				if (_ignoreKTrVisibility == value)
					return;

				_ignoreKTrVisibility = value;
				OnPropertyChanged();
			}
		}

		protected abstract Task<IEnumerable<PlanungsbuchungDto>> GetBuchungen();

		public BasisDto Target
		{
			get => _target;
			set
			{
				if (_target == value)
					return;

				_target = value;
				OnPropertyChanged();
			}
		}
		
		public override string Title { get;  }

		/// <summary>
		/// Null until a list is loaded. Counts the filtered rows, and falls back to all loaded
		/// bookings while SourceObjects is null.
		/// </summary>
		public override string Subtitle => ListDto == null ? null : $"{SourceObjects?.Count ?? SourceDtos.Count()} nicht übernehmbare Buchungen";
		public ICommand DefaultCommand { get; }

		public override Task<ListDto> GetListDto(CancellationToken cancellationToken)
		{
			return GetBuchungen().ContinueWith(t => new ListDto
			{
				List = t.Result.Cast<MinimalDto>().ToList()
			});
		}

		protected override void DeleteItem(int id)
		{
			throw new NotSupportedException();
		}

		protected override void OpenCreateEditor()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Opening an item only shows the preview; bookings cannot be edited, created or deleted
		/// here.
		/// </summary>
		protected override void OpenEditor()
		{
			IsPreviewVisible = true;
		}
	}
}
