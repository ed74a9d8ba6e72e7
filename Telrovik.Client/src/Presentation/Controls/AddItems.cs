/*
 * Backs a dialog that lists objects as checkable entries, lets the user narrow the list with a
 * quick search, and lets them check or uncheck every visible entry at once. Each entry's
 * PropertyChanged event feeds back into the tri-state select-all value and the SelectedItems list.
 * Filtering runs on the default collection view of Items, so the "filtered" set is whatever that
 * view currently shows. When the dialog is confirmed, GetAddedItems returns the wrapped objects of
 * all checked entries.
 */
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.Presentation.Windows;

#nullable enable

namespace Telrovik.Client.Presentation.Controls;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

[CorrespondingView(typeof(AddItemsWindow))]
[HelpPage("Elemente_hinzufügen")]
internal class AddItems : DialogViewModel
{
    private ObservableCollection<CheckedListItem> items;
    public ObservableCollection<CheckedListItem> Items
    {
        get => items;
        set
        {
            if (Equals(items, value)) return;
            items = value;
            OnPropertyChanged();
        }
    }

    public override bool HasErrors => false;

    public AddItems(IEnumerable itemsSource, bool showIcons = false) : base()
    {
        // FilterItems is handed to QuickSearch as its filter callback, together with Ctrl+F as the
        // key gesture.
        QuickSearch = new QuickSearch(FilterItems, "Durchsuchen", new KeyGesture(key: Key.F, modifiers: ModifierKeys.Control)) { IsSearchFocused = true };

        ShowIcons = showIcons;
        Items = new();

        SelectAllFilteredItemsCommand = new RelayCommand(_ =>
        {
            SelectAllFilteredItems();
        });

        // OfType<object> drops null entries, and the remaining entries are sorted with their
        // default comparer before they are wrapped.
        var orderedItemsSource = itemsSource.OfType<object>().OrderBy(v => v);
        foreach (object checkedItem in orderedItemsSource)
        {
            var newItem = new CheckedListItem(checkedItem, false);
            // Subscribing each wrapper lets a single check toggle refresh both the select-all
            // state and SelectedItems.
            newItem.PropertyChanged += this.OnListItemChecked;
            this.Items.Add(newItem);
        }

        SearchCommand = QuickSearch.SearchCommand;

        // Every entry is created unchecked, so the select-all value starts as false.
        AreAllFilteredItemsSelected = false;
    }

    private void OnListItemChecked(object sender, PropertyChangedEventArgs e)
    {
        // Bulk updates set this flag so the per-item events are ignored, and the state is
        // recomputed once afterwards instead of once per entry.
        if (isUpdatingIsCheckedInternally) return;
        UpdateAreAllFilteredItemsSelected();
        UpdateSelectedItems();
    }

    public ICommand SelectAllFilteredItemsCommand { get; }


    /// <summary>
    /// Tri-state value: true when every shown entry is checked, null when only some are, and false
    /// when none are.
    /// </summary>
    private bool? areAllFilteredItemsSelected;
    public bool? AreAllFilteredItemsSelected
    {
        get => areAllFilteredItemsSelected;
        set
        {
            if (areAllFilteredItemsSelected == value) return;
            areAllFilteredItemsSelected = value;
            OnPropertyChanged();
        }
    }

    private void SelectAllFilteredItems()
    {
        IEnumerable<CheckedListItem> itemsToCheck = GetFilteredItems();
        // Only true checks the shown entries; false and null both uncheck them. Entries hidden by
        // the filter keep their state.
        bool newValue = AreAllFilteredItemsSelected == true;
        isUpdatingIsCheckedInternally = true;
        foreach (CheckedListItem item in itemsToCheck)
        {
            item.IsChecked = newValue;
        }
        isUpdatingIsCheckedInternally = false;
        // The state is recomputed only after the flag is cleared, so the bulk change is reported
        // once.
        UpdateAreAllFilteredItemsSelected();
        UpdateSelectedItems();
    }

    private bool isUpdatingIsCheckedInternally;
    private void UpdateAreAllFilteredItemsSelected()
    {
        IEnumerable<CheckedListItem> filteredItems = GetFilteredItems();

        // An empty view counts as all checked, because All over no elements is true. For example,
        // three shown entries with one checked give null.
        if (filteredItems.All(i => i.IsChecked))
        {
            AreAllFilteredItemsSelected = true;
        }
        else if (filteredItems.Any(i => i.IsChecked))
        {
            AreAllFilteredItemsSelected = null;
        }
        else
        {
            AreAllFilteredItemsSelected = false;
        }
    }

    /// <summary>
    /// Enumerating the default view yields only the entries that pass the current filter, in the
    /// view's order.
    /// </summary>
    private IEnumerable<CheckedListItem> GetFilteredItems() => CollectionViewSource.GetDefaultView(Items).Cast<CheckedListItem>();

    public bool ShowIcons { get; }

    private UICommand? searchCommand;
    public UICommand? SearchCommand
    {
        get => searchCommand;
        set
        {
            if (Equals(searchCommand, value)) return;
            searchCommand = value;
            OnPropertyChanged();
        }
    }

    private IEnumerable<object>? selectedItems;
    public IEnumerable<object>? SelectedItems
    {
        get => selectedItems;
        set
        {
            if (Equals(selectedItems, value)) return;

            // Previously selected entries that are still shown are unchecked, then every entry in
            // the new value is checked. Previously selected entries that the filter hides stay
            // checked.
            isUpdatingIsCheckedInternally = true;
            CheckedListItem[] shownItems = GetFilteredItems().ToArray();
            if (selectedItems is not null)
            {
                foreach (CheckedListItem listItem in selectedItems.Cast<CheckedListItem>())
                {
                    if (shownItems.Contains(listItem))
                    {
                        listItem.IsChecked = false;
                    }
                }
            }
            selectedItems = value;
            OnPropertyChanged();
            foreach (CheckedListItem listItem in selectedItems.Cast<CheckedListItem>())
            {
                listItem.IsChecked = true;
            }
            isUpdatingIsCheckedInternally = false;
            // The select-all value is refreshed once, after all the check changes are done.
            UpdateAreAllFilteredItemsSelected();
        }
    }

    private void UpdateSelectedItems()
    {
        // A new array is built on each call, and arrays compare by reference, so the Equals check
        // in the setter never short-circuits here.
        SelectedItems = Items.Where(i => i.IsChecked).ToArray();
    }

    public IEnumerable<object> GetAddedItems()
    {
        // Covers all checked entries, including any that the current search hides.
        return Items.Where(i => i.IsChecked).Select(i => i.Item).ToArray();
    }

    protected override void DefaultAction(object parameter)
    {
        // The result is set before closing so that the caller sees a confirmed dialog.
        DialogResult = true;
        CloseAction();
    }

    public QuickSearch QuickSearch { get; }
    private string[]? searchTextFragments;
    
    private void FilterItems(QuickSearch search)
    {
        var defaultView = CollectionViewSource.GetDefaultView(Items);
        // Blank or whitespace-only text removes the filter, so every entry is shown again.
        if (string.IsNullOrWhiteSpace(search.SearchText))
        {
            defaultView.Filter = null;
        }
        else
        {
            // The text is lowercased and split on spaces with empty pieces dropped, so "Ab  cd"
            // becomes ["ab", "cd"].
            searchTextFragments = search.SearchText.ToLower().Split(separator: new char[] { ' ' }, options: StringSplitOptions.RemoveEmptyEntries);
            defaultView.Filter = IsMatching;
        }
        // After the filter changes, the select-all value and SelectedItems are recomputed against
        // the newly shown set.
        UpdateAreAllFilteredItemsSelected();
        UpdateSelectedItems();
    }

    private bool IsMatching(object? o)
    {
        if (searchTextFragments == null)
        {
            return true;
        }

        var item = (CheckedListItem?)o;
        string? objectName = item?.Item.ToString()?.ToLower();
        // While a filter is active, entries whose text is null or blank never match.
        if (string.IsNullOrWhiteSpace(objectName))
        {
            return false;
        }

        // An entry matches only if its lowercased text contains every fragment, in any order; for
        // example, ["ab", "cd"] matches "cdxab" but not "abx".
        return searchTextFragments.Count(f => objectName.Contains(f)) >= searchTextFragments.Length;
    }

    /// <summary>
    /// The input bindings are built by the helper from this view model's command properties.
    /// </summary>
    public InputBindingCollection? InputBindings => InputBindingHelper.GetInputBindingCollectionFromCommandProperties(this);
}
