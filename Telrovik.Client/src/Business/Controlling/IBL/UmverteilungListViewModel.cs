/*
 * Lists Umverteilungen for one selected Verteilungsart within a term range, and offers the
 * available Verteilungsarten as checkable filter menu items. Open loads the Verteilungsarten first
 * and opens the list only if that call yields a result. Load then preselects the first menu item.
 * Choosing a menu item, picking a term, or receiving a Verteilungsart change notification reloads
 * the list or the menu. Each list refresh also re-fetches the Verteilungsarten and rebuilds the
 * menu, keeping the current selection checked or clearing it when it no longer exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Business.Extensions;
using Telrovik.Client.Common;
using Telrovik.Client.Common.Changes;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;
using Telrovik.Utils;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Controlling.IBL
{
	[TreeMenuItem("Umverteilungen", "Finanzcontrolling", "IBL", Order = 1, RequiredFunction = 514u, AdditionalVisibilityProviderType = typeof(VisibilityProvider))]
	[CorrespondingView(typeof(UmverteilungList))]
	[HelpPage("Umverteilungen")]
	[RequiredModule(LicenseModule.Controlling)]
	internal class UmverteilungListViewModel : ListWithEditor<UmverteilungPreviewDto, UmverteilungDto, UmverteilungEditorViewModel>
	{
		#region Fields 

		VerteilungsartListDto selectedVerteilungsart;

		#endregion

		#region Collections 

		public ObservableCollection<VerteilungsartMenuItem> VerteilungsartMenuItems { get; } = new ObservableCollection<VerteilungsartMenuItem>();

		#endregion

		#region Models 

		public TermSelectorViewModel TermSelectorViewModel { get; } = new TermSelectorViewModel();

		#endregion

		#region Constructors 

		public UmverteilungListViewModel()
		{
			// Saves the term range and selected Verteilungsart id as list criteria, but the
			// restore callback only reapplies the two terms, so the Verteilungsart selection is
			// not restored from saved criteria.
			CriteriaHandler(() => new
				{
					TermFrom = TermSelectorViewModel.TermFrom,
					TermUntil = TermSelectorViewModel.TermUntil,
					SelectedVerteilungsartId = SelectedVerteilungsart?.Id
				},
				o =>
				{
					TermSelectorViewModel.TermFrom = o.TermFrom;
					TermSelectorViewModel.TermUntil = o.TermUntil;
				});

			// Whenever a VerteilungsartDto changes, the available Verteilungsarten are fetched on
			// a worker task and the menu is rebuilt, but only when the result is a Verteilungsart
			// sequence; a null result leaves the menu as it was.
			ChangeNotificationCenter<VerteilungsartDto>.Instance.RegisterForChanges(this,
				null,
				(sender, criteria) => Task.Run<object>(() => GetVerteilungsarts()),
				(sender, criteria, result) =>
				{
					if (result is IEnumerable<VerteilungsartListDto> verteilungsarts)
						UpdateVerteilungsartMenuItems(verteilungsarts);
				},
				null);

			FilterByVerteilungsartCommand = new RelayCommand(FilterByVerteilungsart);
			EditVerteilungsartenCommand = new RelayCommand(EditVerteilungsarten, x => CanEditVerteilungsarten);

			// The default range runs from January 1 to December 1 of the current year; for
			// example, in 2024 that is 2024-01-01 to 2024-12-01.
			TermSelectorViewModel.TermFrom = new DateTime(DateTime.Now.Year, 1, 1);
			TermSelectorViewModel.TermUntil = new DateTime(DateTime.Now.Year, 12, 1);
			TermSelectorViewModel.TermSelected += TermSelectorViewModel_TermSelected;
		}

		#endregion Constructors

		#region Lifecycle 

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Pairs with the registration in the constructor so the notification center stops
				// calling back into this instance after disposal.
				ChangeNotificationCenter<VerteilungsartDto>.Instance.UnregisterForChanges(this);
			}

			base.Dispose(disposing);
		}

		public override async Task Open()
		{
			var safeExecutor = new SafeExecutor();
			safeExecutor.TryExecute(() =>
			{
				using (new WaitCursor())
				{
					return Service.Instance.Client.GetAvailableVerteilungsarten();
				}
			}, out var verteilungsarten);
			// A null result skips base.Open, so the list is not opened at all when the
			// Verteilungsarten could not be fetched.
			if (verteilungsarten != null)
			{
				UpdateVerteilungsartMenuItems(verteilungsarten);
				await base.Open();
			}
		}

		public override async Task Load()
		{
			var preselectedVerteilungsart = VerteilungsartMenuItems.FirstOrDefault();
			if (preselectedVerteilungsart != null)
			{
				// Assigns the backing field rather than the property, so no extra RefreshItems
				// runs before base.Load performs the first load.
				selectedVerteilungsart = preselectedVerteilungsart.Verteilungsart;
				preselectedVerteilungsart.IsChecked = true;
			}
			await base.Load();
		}

		#endregion Lifecycle

		#region Data Handling 

		public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
		{
			return await Service.Instance.Client.GetUmverteilungListAsync(SelectedVerteilungsart, TermSelectorViewModel.TermFrom, TermSelectorViewModel.TermUntil, cancellationToken);
		}

		/// <summary>
		/// The list's delete action hands the item id straight to the service.
		/// </summary>
		protected override Action<int> Delete => Service.Instance.Client.DeleteUmverteilung;

		#endregion

		#region Helper 

		/// <summary>
		/// Clears and rebuilds every menu item sorted by Name, all sharing
		/// FilterByVerteilungsartCommand. A fresh item is checked only if it equals the current
		/// selection.
		/// </summary>
		private void UpdateVerteilungsartMenuItems(IEnumerable<VerteilungsartListDto> verteilungsarten)
		{
			VerteilungsartMenuItems.Clear();
			VerteilungsartMenuItems.AddRange(verteilungsarten
				.OrderBy(a => a.Name)
				.Select(verteilungsart => new VerteilungsartMenuItem(verteilungsart, FilterByVerteilungsartCommand)));

			var selectedMenuItem = VerteilungsartMenuItems.FirstOrDefault(m => Equals(m.Verteilungsart, SelectedVerteilungsart));
			if (selectedMenuItem != null)
				selectedMenuItem.IsChecked = true;
			else
				SelectedVerteilungsart = null;
		}

		#endregion Helper

		#region Operations 

		public VerteilungsartListDto SelectedVerteilungsart
		{
			get => selectedVerteilungsart;
			set
			{
				// Reselecting the same Verteilungsart is a no-op and does not reload the list.
				if (Equals(selectedVerteilungsart, value))
					return;

				selectedVerteilungsart = value;
				// SelectedVerteilungsartText is derived from the selection, so it is notified
				// alongside it.
				OnPropertyChanged(nameof(SelectedVerteilungsartText));
				OnPropertyChanged(nameof(SelectedVerteilungsart));
				RefreshItems();
			}
		}

		public string SelectedVerteilungsartText => SelectedVerteilungsart == null ? "(Keine Verteilungsart)" : SelectedVerteilungsart.ToString();

		private void TermSelectorViewModel_TermSelected(object sender, EventArgs e)
		{
			RefreshItems();
		}

		/// <summary>
		/// Creating an Umverteilung needs a Verteilungsart, because the editor is constructed with
		/// it; without one, an error dialog is shown instead.
		/// </summary>
		protected override async void OpenCreateEditor()
		{
			if (SelectedVerteilungsart == null)
			{
				ShowDialog(new TaskDialog
				{
					Caption = "Fehler",
					InstructionText = "Es ist keine Verteilungsart ausgewählt",
					Text = "Bitte wählen Sie eine Verteilungsart aus.",
					Icon = TaskDialogStandardIcon.Error
				});
				return;
			}
			using (new WaitCursor())
			{
				await new UmverteilungEditorViewModel(SelectedVerteilungsart).Open();
			}
		}

		/// <summary>
		/// Besides reloading the list, fetches the Verteilungsarten synchronously on the calling
		/// thread, so the menu reflects server-side additions and deletions.
		/// </summary>
		protected override void RefreshItems()
		{
			base.RefreshItems();

			var verteilungsarten = GetVerteilungsarts();
			if (verteilungsarten != null)
			{
				UpdateVerteilungsartMenuItems(verteilungsarten);
			}
		}

		private IEnumerable<VerteilungsartListDto> GetVerteilungsarts()
		{
			var safeExecutor = new SafeExecutor();

			safeExecutor.TryExecute(() =>
			{
				using (new WaitCursor())
				{
					try
					{
						return Service.Instance.Client.GetAvailableVerteilungsarten();
					}
					catch (System.ServiceModel.FaultException)
					{
						return null;
					}
				}
			}, out var verteilungsarten);

			return verteilungsarten;
		}

		public ICommand FilterByVerteilungsartCommand { get; }

		/// <summary>
		/// The command parameter is expected to be the clicked VerteilungsartMenuItem; assigning
		/// its Verteilungsart reloads the list through the property setter.
		/// </summary>
		void FilterByVerteilungsart(object parameter)
		{
			var verteilungsart = (VerteilungsartMenuItem)parameter;
			SelectedVerteilungsart = verteilungsart.Verteilungsart;
		}

		public ICommand EditVerteilungsartenCommand { get; }

		static async void EditVerteilungsarten(object parameter)
		{
			await new VerteilungsartList().Open();
		}

		/// <summary>
		/// Gates EditVerteilungsartenCommand; it is false when no person is logged in.
		/// </summary>
		public bool CanEditVerteilungsarten
		{
			get
			{
				var person = GlobalResources.CurrentPerson;
				return person != null && person.SatisfiesFunction(new Function(518u));
			}
		}

		/// <summary>
		/// Shows the tree menu entry when the current person has the IBL controlling function, or
		/// otherwise when the server returns at least one Verteilungsart. The server call is
		/// skipped when the function check already succeeds.
		/// </summary>
		private class VisibilityProvider : IProvidesTreeMenuItemVisibility
		{
			private bool HasVerteilungsarten
			{
				get
				{
					try
					{
						return Service.Instance.Client.GetAvailableVerteilungsarten().Any();
					}
					catch (System.ServiceModel.CommunicationException)
					{
						// User is not allowed to see the data, so there are no verteilungsarten available
						return false;
					}
				}
			}

			public bool IsVisible
			{
				get
				{
					return GlobalResources.CurrentPerson != null &&
						(GlobalResources.CurrentPerson.SatisfiesFunction(Functions.ControllingFunctions.IBL) ||
						HasVerteilungsarten);
				}
			}
		}

		/// <summary>
		/// Wraps one Verteilungsart for the filter menu, holding its check state; Command is the
		/// shared filter command the menu invokes.
		/// </summary>
		public class VerteilungsartMenuItem : ViewModel
		{
			private bool isChecked;

			public VerteilungsartMenuItem(VerteilungsartListDto verteilungsart, ICommand command)
			{
				Verteilungsart = verteilungsart;
				Command = command;
			}

			public VerteilungsartListDto Verteilungsart { get; }
			public ICommand Command { get; }

			public bool IsChecked
			{
				get => isChecked;
				set
				{
					// Raises PropertyChanged only on an actual change.
					if (isChecked == value)
						return;
					isChecked = value;
					OnPropertyChanged(nameof(IsChecked));
				}
			}

			public override string ToString()
			{
				return Verteilungsart.ToString();
			}
		}

		#endregion
	}

	/// <summary>
	/// Editable list for maintaining Verteilungsarten themselves, opened by
	/// EditVerteilungsartenCommand.
	/// </summary>
	[HelpPage("Verteilungsarten")]
	internal class VerteilungsartList : EditableListViewModel<VerteilungsartDto, Telrovik.BusinessObjects.Controlling.IBL.VerteilungsartList>
	{
		public VerteilungsartList()
		{
			// The Kostenart and Kostenstelle columns draw their selectable values from the
			// collections carried by the currently loaded list.
			HasProperty<KostenartListDto>(e => e.Kostenart)
				.WithItemsSource(() => List.Kostenarts);
			HasProperty<KostenstelleListDto>(e => e.Kostenstelle)
				.WithItemsSource(() => List.Kostenstelles);
		}

		public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
		{
			// Whether deleted Verteilungsarten are included follows ShowDeletedItems.
			return await Service.Instance.Client.GetVerteilungsartListAsync(ShowDeletedItems, cancellationToken);
		}

		protected override void DeleteItem(int id)
		{
			Service.Instance.Client.DeleteVerteilungsart(id);
		}

		protected override int InternalSave(VerteilungsartDto sourceObject)
		{
			// Returns the int result of SaveVerteilungsart to the base class.
			return Service.Instance.Client.SaveVerteilungsart(sourceObject);
		}
	}
}
