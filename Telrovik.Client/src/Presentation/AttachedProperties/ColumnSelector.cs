/*
 * Dialog view model that lists a data grid's columns as checkable items, ordered by their current
 * display position. Each Item copies the column's checked state when it is built, and later edits
 * stay on the Item. DefaultAction sets DialogResult to true and closes the dialog. The attributes
 * pair the model with ColumnSelectorWindow and a help page.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Utils;

namespace Telrovik.Client.Presentation.AttachedProperties
{
    [CorrespondingView(typeof(ColumnSelectorWindow))]
    [HelpPage("Spalten_bearbeiten")]
    class ColumnSelector : DialogViewModel
    {
        public class Item : ViewModel
        {
            bool isChecked;
            public bool IsChecked
            {
                get => this.isChecked;
                set
                {
                    // The change event is raised only on a real change, so setting the same value
                    // twice notifies once.
                    if (this.isChecked != value)
                    {
                        this.isChecked = value;
                        OnPropertyChanged(nameof(IsChecked));
                    }
                }
            }

            public DataGridExtender.ColumnItem ColumnItem { get; }

            public Item(DataGridExtender.ColumnItem columnItem)
            {
                this.ColumnItem = columnItem;
                // This is copied once. Toggling IsChecked later does not write back to ColumnItem.
                IsChecked = ColumnItem.IsChecked;
            }
        }

        public ObservableCollection<Item> Items { get; } = new ObservableCollection<Item>();

        public ColumnSelector(IEnumerable<DataGridExtender.ColumnItem> items)
        {
            // Sorting by DisplayIndex lists columns as they currently appear after any reordering,
            // not in declaration order. For example, indices 2, 0 and 1 are listed as 0, 1 and 2.
            Items.AddRange(items.OrderBy(c => c.Column.DisplayIndex).Select(e => new Item(e)));
        }

        protected override void DefaultAction(object parameter)
        {
            this.DialogResult = true;
            CloseAction();
        }
    }
}
