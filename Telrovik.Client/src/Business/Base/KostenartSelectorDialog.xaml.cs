/*
 * A WPF dialog and its view model let the user pick one Kostenart from a list. The constructor
 * drops deleted entries, filters the rest by the given Kostenträger, sorts them by Nummer and
 * preselects the first. Typing search text, or changing the checked search columns, installs a
 * predicate on the default collection view of that sorted array. The predicate matches each item
 * against the text in the checked columns. DefaultAction takes the chosen item, sets DialogResult
 * to true and closes the window, or shows a warning and keeps the dialog open when nothing is
 * selected.
 */
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.QuickFilter;
using Telrovik.Client.Presentation.Windows;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Extensions;
using Telrovik.Client.Properties;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Telrovik.Client.Business.Base
{
	/// <summary>
	/// Interaction logic for KostenartSelectorDialog.xaml
	/// </summary>
	public partial class KostenartSelectorDialog : DialogWindow
	{
		public KostenartSelectorDialog()
			: base()
		{
			this.InitializeComponent();
		}
	}

	[HelpPage("Kostenarten_durchsuchen")]
    [CorrespondingView(typeof(KostenartSelectorDialog))]
    internal class KostenartSelector : DialogViewModel
    {
        /// <summary>
        /// Reads the icon brush once per instance from the EntityDisplayAttribute on KostenartDto.
        /// </summary>
        public Brush KostenartEntityBrush { get; } = typeof(KostenartDto).GetAttribute<EntityDisplayAttribute>().GetIconBrush();

        /// <summary>
        /// Stays null when the two-argument constructor is used, and DefaultActionText then falls
        /// back to "OK".
        /// </summary>
        private readonly Func<ISearchableKostenart, string> defaultActionTextFunc;

        public KostenartSelector(KostenträgerListBaseDto kostenträger, IEnumerable<ISearchableKostenart> kostenarten)
        {
            // ToArray runs the filtering and sorting once, so the collection view always wraps one
            // fixed array. An empty input leaves SelectedKostenart null.
            Kostenarts = FilterKostenarts(kostenträger, kostenarten).OrderBy(k => k.Nummer).ToArray();
            SelectedKostenart = this.Kostenarts.FirstOrDefault();
        }

        public KostenartSelector(KostenträgerListBaseDto kostenträger, IEnumerable<ISearchableKostenart> kostenarten, Func<ISearchableKostenart, string> defaultActionFunc)
            : this(kostenträger, kostenarten)
        {
            this.defaultActionTextFunc = defaultActionFunc;
        }

        /// <summary>
        /// Example with A marked NichtRelevant and B marked otherwise: null or Any returns both,
        /// Empty returns only A, and any other Kostenträger returns only B. Deleted entries are
        /// removed in every case.
        /// </summary>
        private static IEnumerable<ISearchableKostenart> FilterKostenarts(KostenträgerListBaseDto kostenträger, IEnumerable<ISearchableKostenart> kostenarten)
        {
            var result = kostenarten.Where(k => !k.IsDeleted);

            if (kostenträger == null || kostenträger.Equals(KostenträgerListBaseDto.Any))
            {
                return result;
            }

            if (kostenträger.Equals(KostenträgerListBaseDto.Empty))
            {
                return result.Where(k => k.Kostenträgerrelevanz == Kostenträgerrelevanz.NichtRelevant);
            }

            return result.Where(k => k.Kostenträgerrelevanz != Kostenträgerrelevanz.NichtRelevant);
        }

        protected override void DefaultAction(object parameter)
        {
            // A parameter that is not an ISearchableKostenart, such as null, leaves the current
            // selection in place.
            var item = parameter as ISearchableKostenart;

            if (item != null)
            {
                this.SelectedKostenart = item;
            }

            if (this.SelectedKostenart == null)
            {
                this.ShowDialog(new TaskDialog { Text = "Bitte wählen Sie eine Kostenart aus.", Icon = TaskDialogStandardIcon.Warning });
                return;
            }

            // DialogResult is set before CloseAction, so the caller can read the result once the
            // window has closed.
            this.DialogResult = true;
            this.CloseAction();
        }

        private IEnumerable<ISearchableKostenart> kostenarts;

        public IEnumerable<ISearchableKostenart> Kostenarts
        {
            get
            {
                return this.kostenarts;
            }
            set
            {
                if (Equals(this.kostenarts, value))
                {
                    return;
                }

                this.kostenarts = value;
                // These properties are computed from the list, so their bindings are told to
                // re-read them.
                this.OnPropertyChanged(nameof(this.AvailableSearchColumns));
                this.OnPropertyChanged(nameof(this.SearchCriteriaText));
                this.OnPropertyChanged(nameof(this.IsAllSearchColumns));
                this.OnPropertyChanged(nameof(this.Kostenarts));
            }
        }

        private ISearchableKostenart selectedKostenart;

        public ISearchableKostenart SelectedKostenart
        {
            get
            {
                return this.selectedKostenart;
            }

            set
            {
                if (Equals(this.selectedKostenart, value))
                {
                    return;
                }

                this.selectedKostenart = value;
                // The button text depends on the selection, so it is refreshed together with it.
                this.OnPropertyChanged(nameof(this.DefaultActionText));
                this.OnPropertyChanged(nameof(this.SelectedKostenart));
            }
        }

        public string DefaultActionText
        {
            get
            {
                // The function can receive null when the list is empty or nothing is selected.
                return this.defaultActionTextFunc != null ? this.defaultActionTextFunc(this.SelectedKostenart) : "OK";
            }
        }

        private string searchText;

        public string SearchText
        {
            get => this.searchText;
            set
            {
                // The comparison is ordinal, so a change only in letter case still counts as new
                // text and filters again.
                if (string.Equals(this.searchText, value, System.StringComparison.Ordinal) == true)
                {
                    return;
                }

                this.searchText = value;
                this.OnPropertyChanged(nameof(this.AvailableSearchColumns));
                this.OnPropertyChanged(nameof(this.SearchCriteriaText));
                this.OnPropertyChanged(nameof(this.IsAllSearchColumns));
                this.OnPropertyChanged(nameof(this.SearchText));

                this.FilterKostenarts();

                // An empty selection is filled with the first item still visible under the new
                // filter. An existing selection is kept even when the filter hides it.
                if (this.SelectedKostenart == null)
                {
                    var collectionView = CollectionViewSource.GetDefaultView(this.Kostenarts);
                    this.SelectedKostenart = collectionView.Cast<ISearchableKostenart>().FirstOrDefault();
                }
            }
        }

        private IEnumerable<SearchMenuItem<ISearchableKostenart>> availableSearchColumns;

        public IEnumerable<SearchMenuItem<ISearchableKostenart>> AvailableSearchColumns
        {
            get
            {
                if (availableSearchColumns == null)
                {
                    // The menu items are created once and then cached. The callback handed to the
                    // generator refreshes the criteria text and the all-columns flag, then
                    // reapplies the filter.
                    availableSearchColumns = SearchMenuItemGenerator.GenerateSearchMenuItems<ISearchableKostenart>(() =>
                    {
                        this.OnPropertyChanged(nameof(this.SearchCriteriaText));
                        this.OnPropertyChanged(nameof(this.IsAllSearchColumns));

                        this.FilterKostenarts();
                    }).ToArray();
                }

                return availableSearchColumns;
            }
        }

        public string SearchCriteriaText
        {
            get
            {
                // Example with columns Nummer and Bezeichnung: if only Nummer is checked the text
                // is "in Nummer". If no column or every column is checked, the result is null.
                if (this.AvailableSearchColumns.Any(c => c.IsChecked))
                {
                    if (this.AvailableSearchColumns.Any(c => c.IsChecked == false))
                    {
                        return "in " + string.Join(", ", this.AvailableSearchColumns.Where(c => c.IsChecked).Select(c => c.Header.ToString()).ToArray());
                    }
                }

                return null;
            }
        }

        public bool IsAllSearchColumns
        {
            get
            {
                // True when no column is checked.
                return this.AvailableSearchColumns.All(c => c.IsChecked == false);
            }
            set
            {
                if (this.IsAllSearchColumns == value)
                {
                    return;
                }

                // Any assignment that differs from the current state clears every check. Setting
                // false therefore also ends with no column checked.
                foreach (var item in this.AvailableSearchColumns)
                {
                    item.IsChecked = false;
                }

                this.OnPropertyChanged(nameof(this.IsAllSearchColumns));
            }
        }

        private void FilterKostenarts()
        {
            // WPF returns the same default view for the same collection instance, so the filter
            // affects every control bound to this array.
            var collectionView = CollectionViewSource.GetDefaultView(this.Kostenarts);

            if (string.IsNullOrWhiteSpace(this.SearchText))
            {
                // Blank or whitespace-only text removes the filter so all items show again.
                collectionView.Filter = null;
                return;
            }

            collectionView.Filter = this.QuickFilter;
        }

        private bool QuickFilter(object item)
        {
            // The view calls this for each item whenever it refreshes, using the current text and
            // column checks.
            return QuickFilterMatcher.IsMatchingItem(this.SearchText, item, this.AvailableSearchColumns);
        }
    }
}
