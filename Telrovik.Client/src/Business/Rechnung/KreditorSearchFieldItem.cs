/*
 * Check-box item for one supplier search field. It pairs a display name with a
 * KreditorDtoSearchField and reports each change of its check state both as a property change and
 * through its own IsCheckedChanged event.
 */
using System;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// A supplier field that can be checked to restrict the search to it.
    /// </summary>
    internal class KreditorSearchFieldItem : ViewModel
    {
        /// <summary>
        /// Starts unchecked, so a new item does not restrict the search.
        /// </summary>
        private bool isChecked;

        public KreditorSearchFieldItem(string displayName, KreditorDtoSearchField searchField)
        {
            DisplayName = displayName;
            SearchField = searchField;
        }

        public string DisplayName { get; }

        public KreditorDtoSearchField SearchField { get; }

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
                // Raised after the property notification and only on a real change, with the item
                // itself as sender.
                IsCheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsCheckedChanged;

        /// <summary>
        /// Makes the item appear as its display name wherever it is shown as text.
        /// </summary>
        public override string ToString() => DisplayName;
    }
}
