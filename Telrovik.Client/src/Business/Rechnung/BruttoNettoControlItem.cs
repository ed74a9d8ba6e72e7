/*
 * Edits a boolean property through a two-entry menu, where brutto maps to false and netto to true.
 * The selected entry and the underlying Value are kept in step both ways: choosing an entry
 * through the command writes Value, while a change of the source property or a Revert selects the
 * matching entry again. Each entry's IsChecked mirrors the current selection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Input;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor.ControlItems;

namespace Telrovik.Client.Business.Rechnung
{
  class BruttoNettoControlItem : ControlItem
  {
    public BruttoNettoControlItem(object sourceObject, string property, DisplayAttribute displayAttribute)
      : base(sourceObject, property, displayAttribute)
    {
      BruttoNettoSelectionCommand = new RelayCommand(BruttoNettoSelectionChanged);

      ItemsSource = new[]
      {
        new BruttoNettoMenuItem("brutto", false),
        new BruttoNettoMenuItem("netto", true)
      };

      SetSelectedItem();
    }

    private void SetSelectedItem()
    {
      // Value must be a non-null bool; Single then finds exactly one of the two entries.
      SelectedBruttoNettoMenuItem = ItemsSource.Single(e => e.Value == (bool)Value);
    }
    protected override void OnSourceObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      base.OnSourceObjectPropertyChanged(sender, e);

      // Only changes to the edited property re-sync the menu; other properties of the source are
      // ignored here.
      if (e.PropertyName == PropertyInfo.Name)
      {
        SetSelectedItem();
      }
    }

    public override void Revert()
    {
      base.Revert();

      SetSelectedItem();
    }

    public ICommand BruttoNettoSelectionCommand { get; }

    private void BruttoNettoSelectionChanged(object obj)
    {
      SelectedBruttoNettoMenuItem = (BruttoNettoMenuItem)obj;
    } 

    public IEnumerable<BruttoNettoMenuItem> ItemsSource { get; }
    
    private BruttoNettoMenuItem selectedBruttoNettoMenuItem;
    public BruttoNettoMenuItem SelectedBruttoNettoMenuItem
    {
      get => selectedBruttoNettoMenuItem;
      set
      {
        // Selecting the entry that is already selected returns early, so a re-sync from Value
        // writes nothing back and raises no notification.
        if (Equals(selectedBruttoNettoMenuItem, value)) return;
        selectedBruttoNettoMenuItem = value;
        OnPropertyChanged(nameof(SelectedBruttoNettoMenuItem));

        foreach (var item in ItemsSource)
        {
          item.IsChecked = item == value;
          // Written inside the loop, so Value is set once per entry, each time to the selected
          // entry's value.
          Value = value.Value;
        }
      }
    }

    internal class BruttoNettoMenuItem
    {
      public BruttoNettoMenuItem(string name, bool value)
      {
        DisplayName = name;
        Value = value;
      }
      public string DisplayName { get; }
      public bool Value { get; }
      public bool IsChecked { get; set; }

      public override string ToString()
      {
        return DisplayName;
      }
    }
  }
}
