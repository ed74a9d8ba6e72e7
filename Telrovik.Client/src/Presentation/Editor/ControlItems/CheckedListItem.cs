/*
 * Wraps any object together with a checked flag so list controls can bind to both. Change
 * notifications are raised only when a value actually differs. Wrappers are ordered by comparing
 * the objects they wrap.
 */
using Telrovik.Client.Presentation.Editor;
using System;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
    /// <summary>
    /// Helper class for controls which require a generic collection of checkable items
    /// </summary>
    public class CheckedListItem : ViewModel, IComparable
    {
        public CheckedListItem(object item, bool isChecked = false)
        {
            Item = item;
            IsChecked = isChecked;
        }

        /// <summary>
        /// This helper never reports validation errors.
        /// </summary>
        public override bool HasErrors => false;

        public string Type
        {
            get
            {
                // Item must be non-null: reading Type while Item is null throws a
                // NullReferenceException.
                return Item.GetType().Name;
            }
        }

        object item;
        public object Item
        {
            get
            {
                return item;
            }
            set
            {
                if (Equals(item, value))
                    return;
                item = value;
                // Type is derived from Item, so both notifications are raised whenever Item is
                // replaced.
                OnPropertyChanged(nameof(Type));
                OnPropertyChanged(nameof(Item));
            }
        }

        bool isChecked;
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        public int CompareTo(object obj)
        {
            // Ordering is delegated to the wrapped objects; for example, wrappers around 3 and 5
            // compare as 3.CompareTo(5), which is negative. A null or differently typed argument
            // throws ArgumentException, and a wrapped object that is not IComparable throws
            // InvalidOperationException.
            CheckedListItem other = obj as CheckedListItem;
            if (other == null)
            {
                throw new ArgumentException("Kein gleicher Typ", nameof(obj));
            }
            IComparable itemComparable = Item as IComparable;
            if (itemComparable != null)
            {
                return itemComparable.CompareTo(other.Item);
            }
            else
            {
                throw new InvalidOperationException("Vergleich nicht möglich");
            }
        }
    }
}
