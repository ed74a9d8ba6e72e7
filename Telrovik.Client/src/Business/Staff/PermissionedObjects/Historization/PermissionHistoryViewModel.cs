/*
 * Shows a person's permissions on permissioned objects over time within an optional date range,
 * and adds a context action that opens it. Changing either end of the range clamps it to today,
 * keeps From no later than Until, and reloads from the service without awaiting. A load stores the
 * objects sorted by type name and then by object, and that setter derives the date ticks and the
 * spans between them. The search text filters the collection's default view and recomputes the
 * spans for the matching objects only, reusing the current ticks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Business.Extensions;
using Telrovik.Client.Business.Rechnung.Workflow;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Converter;
using Telrovik.Client.Presentation.ObjectContextActions;
using Telrovik.Client.Presentation.QuickFilter;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using KeyGestureConverter = Telrovik.Client.Presentation.Converter.KeyGestureConverter;

namespace Telrovik.Client.Business.Staff.PermissionedObjects.Historization
{
  [CorrespondingView(typeof(PermissionHistory))]
  [HelpPage("Berechtigte_Objekte_Historie")]
  class PermissionHistoryViewModel : DocumentViewModel
  {
    public PermissionHistoryViewModel(PersonListDto person)
    {
      Object = person;

      SearchCommand =
        new UICommand("Schnell_suche", "SearchIcon", new KeyGesture(Key.F, ModifierKeys.Control), FocusSearch);
      ResetSearchCommand = new RelayCommand(ResetSearch);

      // Each menu item calls back on a check change, so the criteria text and the all-columns flag
      // refresh.
      AvailableSearchColumns = SearchMenuItemGenerator
        .GenerateSearchMenuItems<BusinessBaseObjectListDto>(() =>
        {
          OnPropertyChanged(nameof(SearchCriteriaText));
          OnPropertyChanged(nameof(IsAllSearchColumns));
        });
    }

    public Brush IconBrush => typeof(PersonDto).GetAttribute<BusinessObjects.Attributes.EntityDisplayAttribute>().GetIconBrush();

    public PersonListDto Object { get; }

    public ImageSource PersonPicture => PersonPictureProvider.GetPictureSource(Object);

    public override string Title => "Berechtigungsverlauf";

    public override string Subtitle => Object?.ToString();

    public override object Icon => "PermissionHistoryIcon";

    public DateTime MaxDate => DateTime.Today;

    private DateTime? selectedFrom;
    public DateTime? SelectedFrom
    {
      get => selectedFrom;
      set
      {
        if (Equals(selectedFrom, value)) return;
        selectedFrom = value;
        OnSelectedFromChanged();
        OnPropertyChanged(nameof(SelectedFrom));
      }
    }

    /// <summary>
    /// Runs after the field is set but before the change is raised. When Until has to move, its own
    /// setter handler loads, so this method returns early; for example, From 10 May with Until 5
    /// May sets Until to 10 May, and that setter loads.
    /// </summary>
    public void OnSelectedFromChanged()
    {
      // Lifted comparisons are false for null, so a cleared From skips both checks and goes
      // straight to the load.
      if (SelectedFrom > MaxDate)
      {
        SelectedFrom = MaxDate;
      }

      if (SelectedUntil != null && SelectedFrom > SelectedUntil)
      {
        SelectedUntil = SelectedFrom;
        return;
      }
      // Fire-and-forget: the task is not awaited; a failing load is reported in a dialog.
      SafeExecutor.ExecuteAsync(Load).ConfigureAwait(false);
    }

    private DateTime? selectedUntil;
    public DateTime? SelectedUntil
    {
      get => selectedUntil;
      set
      {
        if (Equals(selectedUntil, value)) return;
        selectedUntil = value;
        OnSelectedUntilChanged();
        OnPropertyChanged(nameof(SelectedUntil));
      }
    }

    /// <summary>
    /// Mirrors OnSelectedFromChanged, except that From is pulled down to Until and that setter's
    /// handler does the load.
    /// </summary>
    public void OnSelectedUntilChanged()
    {
      if (SelectedUntil > MaxDate)
      { 
        SelectedUntil = MaxDate;
      }

      if (SelectedFrom != null && SelectedUntil < SelectedFrom)
      {
        SelectedFrom = SelectedUntil;
        return;
      }
      SafeExecutor.ExecuteAsync(Load).ConfigureAwait(false);
    }

    private IEnumerable<TimeSpan> timeSpans;
    public IEnumerable<TimeSpan> TimeSpans
    {
      get => timeSpans;
      private set
      {
        if (Equals(timeSpans, value)) return;
        timeSpans = value;
        OnPropertyChanged(nameof(TimeSpans));
      }
    }

    private IEnumerable<DateTick> dateTicks;
    public IEnumerable<DateTick> DateTicks
    {
      get => dateTicks;
      private set
      {
        if (Equals(dateTicks, value)) return;
        dateTicks = value;
        OnPropertyChanged(nameof(DateTicks));
      }
    }

    private IEnumerable<ObjectWithHistorizedPermissions> historizedPermissions;
    public IEnumerable<ObjectWithHistorizedPermissions> HistorizedPermissions
    {
      get => historizedPermissions;
      private set
      {
        if (Equals(historizedPermissions, value)) return;
        historizedPermissions = value;
        OnHistorizedPermissionsChanged();
        OnPropertyChanged(nameof(HistorizedPermissions));
      }
    }

    /// <summary>
    /// Ticks are every distinct From and every non-null Until across all objects, in ascending
    /// order. If any tick is at or before SelectedFrom, those ticks are replaced by SelectedFrom
    /// itself; for example, ticks 1, 5 and 9 Mar with From 4 Mar become 4, 5 and 9 Mar.
    /// </summary>
    private void OnHistorizedPermissionsChanged()
    {
      var ticks = HistorizedPermissions
        .SelectMany(e => e.HistorizedPermissions.Select(p => p.From)
          .Concat(e.HistorizedPermissions.Select(p => p.Until).Where(p => p != null).Select(p => p.Value)))
        .Distinct()
        .OrderBy(e => e)
        .ToArray();

      if (SelectedFrom != null && ticks.Any(d => d <= SelectedFrom))
      {
        ticks = new[] { SelectedFrom.Value }.Concat(ticks.Where(d => d > SelectedFrom)).ToArray();
      }
      // Ticks whose date falls after Until's date are dropped and Until is appended; for example,
      // 4, 5 and 9 Mar with Until 6 Mar become 4, 5 and 6 Mar, while a later time on 6 Mar would
      // be kept.
      if (SelectedUntil != null && ticks.Any(d => d >= SelectedUntil))
      {
        ticks = ticks.Where(d => d.Date <= SelectedUntil.Value.Date)
          .Append(SelectedUntil.Value)
          .Distinct()
          .OrderBy(e => e)
          .ToArray();
      }

      // Spans here cover all loaded objects; the search filter later recomputes them from the same
      // tick dates.
      DateTicks = DateTick.GetAll(ticks);
      TimeSpans = TimeSpan.GetAll(HistorizedPermissions, ticks).ToArray();
    }

    /// <summary>
    /// Until is extended to 23:59:59 on its date so that the whole last day is included; a null
    /// Until stays null because the lifted addition yields null.
    /// </summary>
    public override async System.Threading.Tasks.Task Load()
    {
      var historizedPermissions = await Service.Instance.Client.GetHistorizedPermissionsAsync(
        Object.Id, SelectedFrom, SelectedUntil?.Date + new System.TimeSpan(23, 59, 59));

      // A new array is never equal to the previous one, so ticks and spans are rebuilt on every
      // load.
      HistorizedPermissions = historizedPermissions
        .OrderBy(e => e.PermissionedObject.GetType().Name)
        .ThenBy(e => e.PermissionedObject)
        .ToArray();
    }

    public IEnumerable<SearchMenuItem<BusinessBaseObjectListDto>> AvailableSearchColumns { get; }

    /// <summary>
    /// Shown only when some columns are checked but not all; with none checked, every column is
    /// searched.
    /// </summary>
    public string SearchCriteriaText =>
      AvailableSearchColumns.Any(c => c.IsChecked) && AvailableSearchColumns.Any(c => !c.IsChecked)
        ? $"in {string.Join(", ", AvailableSearchColumns.Where(c => c.IsChecked).Select(c => c.Header.ToString()).ToArray())}"
        : null;

    public string SearchPlaceholderText
    {
      get
      {
        var keyString = KeyGestureConverter.GetKeyString(SearchCommand.Gesture.Key);
        var modifierString = KeyGestureConverter.GetModifierString(SearchCommand.Gesture.Modifiers);
        return $"Berechtigte Objekte durchsuchen ({modifierString}{keyString})";
      }
    }

    /// <summary>
    /// True while no column is checked; setting the property unchecks every column, and the getter
    /// always re-derives the value from the checks.
    /// </summary>
    public bool IsAllSearchColumns
    {
      get => AvailableSearchColumns.All(c => !c.IsChecked);
      set
      {
        if (IsAllSearchColumns == value) return;
        foreach (var menuItem in AvailableSearchColumns)
        {
          menuItem.IsChecked = false;
        }
        OnPropertyChanged(nameof(IsAllSearchColumns));
      }
    }

    private string searchText;
    public string SearchText
    {
      get => searchText;
      set
      {
        if (string.Equals(searchText, value, StringComparison.Ordinal)) return;
        searchText = value;
        OnSearchTextChanged();
        OnPropertyChanged(nameof(SearchText));
      }
    }

    /// <summary>
    /// Does nothing before the first load. The filter replaces the one on the shared default view,
    /// so bound views show only objects matching the text in the checked columns; the spans are
    /// then rebuilt for the visible objects against the existing tick dates.
    /// </summary>
    private void OnSearchTextChanged()
    {
      if (HistorizedPermissions == null) return;
      var defaultView = CollectionViewSource.GetDefaultView(HistorizedPermissions);

      defaultView.Filter = e =>
      {
        var permissionedObject = e as ObjectWithHistorizedPermissions;
        return permissionedObject != null && QuickFilterMatcher.IsMatchingItem(SearchText, permissionedObject.PermissionedObject, AvailableSearchColumns);
      };

      TimeSpans = TimeSpan.GetAll(HistorizedPermissions.Where(defaultView.Contains), DateTicks.Select(t => t.Date).ToArray()).ToArray();
    }

    private bool isSearchFocused;
    public bool IsSearchFocused
    {
      get => isSearchFocused;
      set
      {
        if (isSearchFocused == value) return;
        isSearchFocused = value;
        OnPropertyChanged(nameof(IsSearchFocused));
      }
    }

    /// <summary>
    /// Resetting to false first makes the true assignment a real change, so focus is requested
    /// again even when the flag was already set.
    /// </summary>
    private void FocusSearch(object parameter)
    {
      IsSearchFocused = false;
      IsSearchFocused = true;
    }

    public ICommand ResetSearchCommand { get; }

    private void ResetSearch(object parameter)
    {
      SearchText = string.Empty;
      FocusSearch(parameter);
    }
  }

  /// <summary>
  /// Context action of a person (in the Personen list and a cost centre's staff): opens the
  /// person's permission history, for those who manage permissions as for its permissioned
  /// objects.
  /// </summary>
  [DisplayName("Berechtigungsverlauf")]
  class PermissionHistoryContextAction : ObjectContextAction<PersonListDto>
  {
    public PermissionHistoryContextAction()
    {
      IconName = "PermissionHistoryIcon";
    }

    /// <summary>
    /// Available only when the current person satisfies the BerechtigungenVerwalten function.
    /// </summary>
    public override bool CanExecute => GlobalResources.CurrentPerson.SatisfiesFunction(Telrovik.Shared.Functions.PersonalverwaltungFunctions.BerechtigungenVerwalten);

    /// <summary>
    /// Creates and opens the view model for the chosen person through SafeExecutor; because the
    /// method is async void, the caller cannot await it.
    /// </summary>
    public override async void Execute(PersonListDto obj) => await SafeExecutor.ExecuteAsync(() => new PermissionHistoryViewModel(obj).Open());
  }
}
