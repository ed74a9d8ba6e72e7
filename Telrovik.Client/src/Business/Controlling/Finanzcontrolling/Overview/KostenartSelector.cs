/*
 * Dialog view model for picking a Kostenart. The constructor filters the list once by the given
 * Kostenträger, drops deleted entries, sorts by Nummer and preselects the first item. Search text
 * and search-column changes then only set a filter on the WPF default collection view of that
 * list, so the array itself stays unchanged. Confirming a selection sets DialogResult and closes.
 * The button text depends on whether the selection is already among the used ids.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Business.Base;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.QuickFilter;
using Telrovik.Client.Presentation.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;

[CorrespondingView(typeof(KostenartSelectorDialog))]
internal class KostenartSelector : DialogViewModel
{
	/// <summary>
	/// Ids of Kostenarten already in use; only DefaultActionText reads them.
	/// </summary>
	private readonly IEnumerable<int> usedKostenartIds;

	public KostenartSelector(KostenträgerListBaseDto kostenträger, IEnumerable<ControllingKostenartListDto> kostenarten, IEnumerable<int> usedKostenartIds)
	{
		this.usedKostenartIds = usedKostenartIds;

		Kostenarts = FilterKostenarts(kostenträger, kostenarten)
			.OrderBy(k => k.Nummer)
			.ToArray();

		SelectedKostenart = Kostenarts.FirstOrDefault();

		// The callback runs when a search column's check changes and refreshes the criteria text,
		// the all-columns flag and the view filter.
		AvailableSearchColumns = SearchMenuItemGenerator.GenerateSearchMenuItems<ControllingKostenartListDto>(() =>
		{
			OnPropertyChanged(nameof(SearchCriteriaText));
			OnPropertyChanged(nameof(IsAllSearchColumns));
			FilterKostenarts();
		});
	}

	private static IEnumerable<ControllingKostenartListDto> FilterKostenarts(KostenträgerListBaseDto kostenträger, IEnumerable<ControllingKostenartListDto> kostenarten)
	{
		IEnumerable<ControllingKostenartListDto> allKostenarten = kostenarten.Where(k => !k.IsDeleted);

		// Any keeps every non-deleted Kostenart, Empty keeps only those marked NichtRelevant, and
		// any other Kostenträger keeps only those that are relevant.
		if(Equals(kostenträger, KostenträgerListBaseDto.Any))
			return allKostenarten;

		if(Equals(kostenträger, KostenträgerListBaseDto.Empty))
			return allKostenarten.Where(k => k.Kostenträgerrelevanz == Kostenträgerrelevanz.NichtRelevant);

		return allKostenarten.Where(k => k.Kostenträgerrelevanz != Kostenträgerrelevanz.NichtRelevant);
	}

	protected override void DefaultAction(object parameter)
	{
		if(parameter is ControllingKostenartListDto selectedKostenart)
			SelectedKostenart = selectedKostenart;

		// Reached with no selection, for example when the list is empty; a warning is shown and
		// the dialog stays open.
		if(SelectedKostenart == null)
		{
			ShowDialog(new TaskDialog
			{
				Text = "Wählen Sie eine Kostenart aus, für die Sie planen möchten.",
				Icon = TaskDialogStandardIcon.Warning
			});

			return;
		}

		DialogResult = true;
		CloseAction();
	}

	/// <summary>
	/// Erhalte die Brush für das Icon der Kostenart
	/// </summary>
	public Brush KostenartEntityBrush { get; } = BrushExtensions.GetIconBrush(typeof(KostenartDto).GetAttribute<EntityDisplayAttribute>());

	private IEnumerable<ControllingKostenartListDto> kostenarts;

	public IEnumerable<ControllingKostenartListDto> Kostenarts
	{
		get { return kostenarts; }
		set
		{
			if(Equals(kostenarts, value))
				return;

			kostenarts = value;
			OnPropertyChanged(nameof(Kostenarts));
		}
	}

	private ControllingKostenartListDto selectedKostenart;

	public ControllingKostenartListDto SelectedKostenart
	{
		get { return selectedKostenart; }
		set
		{
			if(Equals(selectedKostenart, value))
				return;

			selectedKostenart = value;
			OnPropertyChanged(nameof(SelectedKostenart));
			OnPropertyChanged(nameof(DefaultActionText));
		}
	}

	public string DefaultActionText => SelectedKostenart != null && usedKostenartIds.Contains(SelectedKostenart.Id) ? "Gehe zu" : "Hinzufügen";

	private string searchText;

	public string SearchText
	{
		get => searchText;
		set
		{
			if(searchText == value)
				return;

			searchText = value;

			OnPropertyChanged(nameof(SearchText));

			FilterKostenarts();

			// With nothing selected, the first item that passes the new filter becomes the
			// selection.
			if(SelectedKostenart == null)
			{
				ICollectionView oView = CollectionViewSource.GetDefaultView(Kostenarts);
				SelectedKostenart = oView.Cast<ControllingKostenartListDto>().FirstOrDefault();
			}
		}
	}

	public IEnumerable<SearchMenuItem<ControllingKostenartListDto>> AvailableSearchColumns { get; }

	public string SearchCriteriaText
	{
		get
		{
			// Null when no column or every column is checked, so the text only appears for a
			// partial choice; for example, two checked columns A and B out of five give "in A, B".
			if(!AvailableSearchColumns.Any(c => c.IsChecked))
				return null;

			if(!AvailableSearchColumns.Any(c => !c.IsChecked))
				return null;

			return "in " + string.Join(", ", AvailableSearchColumns.Where(c => c.IsChecked).Select(c => c.Header.ToString()).ToArray());
		}
	}

	/// <summary>
	/// No checked column means all columns are searched; the setter clears every column's check.
	/// </summary>
	public bool IsAllSearchColumns
	{
		get { return !AvailableSearchColumns.Any(c => c.IsChecked); }
		set
		{
			if(IsAllSearchColumns == value)
				return;

			foreach(var item in AvailableSearchColumns)
				item.IsChecked = false;

			OnPropertyChanged(nameof(IsAllSearchColumns));
		}
	}

	private void FilterKostenarts()
	{
		ICollectionView oView = CollectionViewSource.GetDefaultView(Kostenarts);

		// Blank or whitespace-only text removes the filter, so every item shows again.
		if(string.IsNullOrWhiteSpace(SearchText))
		{
			oView.Filter = null;
			return;
		}

		oView.Filter = QuickFilter;
	}

	private bool QuickFilter(object item)
	{
		// The current search text and column choices are read on each call, so a changed column
		// choice applies at the next refresh.
		return QuickFilterMatcher.IsMatchingItem(SearchText, item, AvailableSearchColumns);
	}
}
