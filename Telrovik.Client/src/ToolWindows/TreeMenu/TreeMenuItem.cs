/*
 * Base and group types for the tree of the main menu and the favourites. Each item keeps its
 * header and its visibility, expansion, edit and drag flags, and raises a change notification only
 * on real changes. It announces its visibility again after a person change or after new children
 * are set. A group exposes its children as a list and derives whether it is shown from them;
 * SetVisibleIfContainsString filters a whole subtree for the search text, and Sort orders it
 * recursively.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    /// <summary>
    /// An entry of the main menu or the favourites: a header, child entries, and whether it is
    /// expanded, shown and being renamed.
    /// </summary>
    internal abstract class TreeMenuItem : ViewModel
    {
        private string header;
        private bool isVisible = true;
        private bool isExpanded;
        private bool isInEditMode;
        private bool canDrag = true;

        protected TreeMenuItem()
        {
            // Every item subscribes to the static person change event, so each one announces its
            // visibility again after another person logs in.
            GlobalEventManager.UserChanged += OnUserChanged;
        }

        public event EventHandler IsInEditModeChanged;

        public string Header
        {
            get => header;
            set
            {
                if (header == value)
                    return;
                header = value;
                OnPropertyChanged(nameof(Header));
            }
        }

        /// <summary>
        /// Identifies the entry across sessions, e.g. for the expanded entries and the favourites.
        /// </summary>
        public virtual string Identifier => Header;

        public virtual bool SupportsAutostart => true;

        public ObservableCollection<TreeMenuItem> Children { get; } = new ObservableCollection<TreeMenuItem>();

        public virtual bool IsVisible
        {
            get => isVisible;
            set
            {
                if (isVisible == value)
                    return;
                isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded == value)
                    return;
                isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        public bool IsInEditMode
        {
            get => isInEditMode;
            set
            {
                if (isInEditMode == value)
                    return;
                isInEditMode = value;
                OnPropertyChanged(nameof(IsInEditMode));
                // The separate event fires after the property notification, and only on a real
                // change.
                IsInEditModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool CanDrag
        {
            get => canDrag;
            set
            {
                if (canDrag == value)
                    return;
                canDrag = value;
                OnPropertyChanged(nameof(CanDrag));
            }
        }

        /// <summary>
        /// Menu items never report validation errors.
        /// </summary>
        public override bool HasErrors => false;

        public void SetChildTreeMenuItems(IEnumerable<TreeMenuItem> childItems)
        {
            Children.Clear();
            foreach (TreeMenuItem child in childItems)
                Children.Add(child);
            // A group's visibility depends on its children, so bindings are told to read it again
            // even though no flag changed.
            OnPropertyChanged(nameof(IsVisible));
        }

        /// <summary>
        /// Shows the entry when its header contains the text and returns whether it is shown.
        /// </summary>
        public virtual bool SetVisibleIfContainsString(string containedString)
        {
            // Only the header is lowered, so a case-insensitive match needs the search text
            // already in lower case; a null header hides the item.
            IsVisible = Header?.ToLower().Contains(containedString) == true;
            // Raised again because the setter stays silent when the flag is unchanged, while a
            // group's computed value can still differ.
            OnPropertyChanged(nameof(IsVisible));
            return IsVisible;
        }

        private void OnUserChanged(object sender, LoginPersonDto e) => OnUserChanged();

        /// <summary>
        /// Called after another person logged in.
        /// </summary>
        protected virtual void OnUserChanged()
        {
            OnPropertyChanged(nameof(IsVisible));
        }

        public override string ToString() => Header;
    }

    /// <summary>
    /// A group of entries of the main menu or the favourites.
    /// </summary>
    internal class TreeMenuGroup : TreeMenuItem, IList<TreeMenuItem>
    {
        public TreeMenuGroup(string header)
        {
            Header = header;
        }

        public override string Identifier => Header;

        /// <summary>
        /// Shown only when its own flag is set and it has either no children or at least one shown
        /// child; a flagged group whose two children are both hidden is hidden.
        /// </summary>
        public override bool IsVisible
        {
            get => base.IsVisible && (Children.Count == 0 || Children.Any(c => c.IsVisible));
            set => base.IsVisible = value;
        }

        public override bool SetVisibleIfContainsString(string containedString)
        {
            // The base call returns this group's computed visibility; when that is true, every
            // direct child is shown as well.
            if (base.SetVisibleIfContainsString(containedString))
            {
                foreach (TreeMenuItem child in Children)
                    child.IsVisible = true;
            }
            else
            {
                bool anyChild = false;
                foreach (TreeMenuItem child in Children)
                    anyChild |= child.SetVisibleIfContainsString(containedString);
                // The group's own flag becomes true exactly when some child matched.
                base.IsVisible = anyChild;
            }
            OnPropertyChanged(nameof(IsVisible));
            return IsVisible;
        }

        /// <summary>
        /// Orders the entries by their menu order and header, groups after the entries.
        /// </summary>
        public void Sort()
        {
            // OrderBy puts false first, so plain entries come before groups, and entries without
            // menu data count as order 0. Ties fall back to the header: entries with Order 1 and 2
            // come first, then a group.
            var sorted = Children
                .OrderBy(c => c is TreeMenuGroup)
                .ThenBy(c => (c as TreeMenuObject)?.Data?.Order ?? 0)
                .ThenBy(c => c.Header)
                .ToArray();
            // The collection is cleared and refilled rather than reordered in place, and each
            // child group is sorted before it is added back.
            Children.Clear();
            foreach (TreeMenuItem child in sorted)
            {
                (child as TreeMenuGroup)?.Sort();
                Children.Add(child);
            }
        }

        /// <summary>
        /// The list members forward to Children, so a group can be filled and enumerated like a
        /// list while the changes still reach the bound collection.
        /// </summary>
        public int Count => Children.Count;

        public bool IsReadOnly => false;

        public TreeMenuItem this[int index]
        {
            get => Children[index];
            set => Children[index] = value;
        }

        public int IndexOf(TreeMenuItem item) => Children.IndexOf(item);

        public void Insert(int index, TreeMenuItem item) => Children.Insert(index, item);

        public void RemoveAt(int index) => Children.RemoveAt(index);

        public void Add(TreeMenuItem item) => Children.Add(item);

        public void Clear() => Children.Clear();

        public bool Contains(TreeMenuItem item) => Children.Contains(item);

        public void CopyTo(TreeMenuItem[] array, int arrayIndex) => Children.CopyTo(array, arrayIndex);

        public bool Remove(TreeMenuItem item) => Children.Remove(item);

        public IEnumerator<TreeMenuItem> GetEnumerator() => Children.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
