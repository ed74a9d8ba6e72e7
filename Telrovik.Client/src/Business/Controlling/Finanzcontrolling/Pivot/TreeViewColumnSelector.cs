/*
 * Dialog view model for choosing which business base objects appear as pivot columns. The objects
 * are shown as a checkable tree built from ParentId links and sorted by Nummer. Null entries in
 * the input become one extra top-level "empty" item, which is reported back as a null id. Each
 * TreeViewItem has a three-state IsChecked: true means the node itself is selected, null means
 * only descendants are selected, and false means nothing in the branch is selected. Child changes
 * bubble up through PropertyChanged. On confirm, AllSelectedObjectIds collects the ids of every
 * node whose IsChecked is true.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Pivot
{
    [CorrespondingView(typeof(TreeViewColumnSelectorWindow))]
    [HelpPage("Pivot_Spaltenauswahl")]
    internal class TreeViewColumnSelector : DialogViewModel, IDisposable
    {
        public ObservableCollection<TreeViewItem> TreeViewItems { get; } = new ObservableCollection<TreeViewItem>();
        public IEnumerable<BusinessBaseObjectListDto> SelectedBaseObjects = new BusinessBaseObjectListDto[] { };

        private readonly IEnumerable<BusinessBaseObjectListDto> objects;
        private readonly IEnumerable<int?> selectedObjectIds;
        private readonly IEnumerable<int?> objectIdsWithValues;
        private readonly BusinessBaseObjectListDto emptyBaseObject;

        public TreeViewColumnSelector(IEnumerable<BusinessBaseObjectListDto> objects, IEnumerable<int?> selectedObjectIds,
            IEnumerable<int?> objectIdsWithValues, ControllingGroupType type, Action onColumnReset)
        {
            SelectAllTreeViewItemsCommand = new RelayCommand(_ => SelectAllTreeViewItems());
            // The button is enabled only when at least one id with values was passed in.
            SelectItemsWithValuesCommand = new RelayCommand(OnSelectItemsWithValues, _ => objectIdsWithValues?.Any() == true);
            // Reset runs the caller's callback and then closes the dialog with a false result, so
            // no selection is returned.
            ResetColumnOrderCommand = new RelayCommand(_ =>
            {
                onColumnReset();
                DialogResult = false;
                CloseAction();
            });

            // Where and Select are deferred, so these filters and mappings run again on every
            // enumeration, such as each Contains call.
            this.objects = objects.Where(e => e != null);
            this.selectedObjectIds = selectedObjectIds;
            this.objectIdsWithValues = objectIdsWithValues.Select(e => e == null ? 0 : e);

            // The check uses the unfiltered parameter, because the field above has already dropped
            // the nulls.
            if (objects.Any(e => e == null))
                emptyBaseObject = PivotRowGenerator.GetEmptyObject(type);

            SetTreeViewItems();

            QuickSearch = new QuickSearch(FilterItems, "Spalten durchsuchen", new KeyGesture(Key.G, ModifierKeys.Control));
        }

        private void SetTreeViewItems()
        {
            if (emptyBaseObject != null)
            {
                // The empty item counts as selected when the caller's selection contains null.
                var item = new TreeViewItem(emptyBaseObject, selectedObjectIds.Contains(null),
                    new TreeViewItem[] { });
                item.PropertyChanged += OnTreeviewItemPropertyChanged;
                TreeViewItems.Add(item);
            }

            // Only top-level items are subscribed here. Changes deeper in the tree reach them
            // because each parent re-raises IsChecked when a child changes.
            foreach (var item in objects.Where(e => e.ParentId == null).OrderBy(e => e.Nummer))
            {
                var children = GetChildren(item.Id);
                var firstLevelItem = new TreeViewItem(item, selectedObjectIds.Contains(item.Id), children);
                firstLevelItem.PropertyChanged += OnTreeviewItemPropertyChanged;
                TreeViewItems.Add(firstLevelItem);
            }
        }

        private void OnTreeviewItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // During select-all this is suppressed, so the aggregate state is recomputed and
            // raised once at the end instead of once per node.
            if (e.PropertyName == nameof(TreeViewItem.IsChecked) && !isUpdatingIsCheckedInternally)
                OnPropertyChanged(nameof(AreAllTreeViewItemsSelected));
        }

        /// <summary>
        /// This is a lazy recursive iterator, but the TreeViewItem constructor enumerates it at
        /// once, so the whole subtree is built when its root is created.
        /// </summary>
        private IEnumerable<TreeViewItem> GetChildren(int parentId)
        {
            var objs = objects.Where(e => e.ParentId == parentId).OrderBy(e => e.Nummer);
            foreach (var obj in objs)
            {
                yield return new TreeViewItem(obj, selectedObjectIds.Contains(obj.Id), GetChildren(obj.Id));
            }
        }

        /// <summary>
        /// Confirming with nothing selected shows an error and keeps the dialog open.
        /// </summary>
        protected override void DefaultAction(object parameter)
        {
            if (!AllSelectedObjectIds.Any())
            {
                ShowDialog(new Microsoft.WindowsAPICodePack.Dialogs.TaskDialog()
                {
                    Caption = "Fehler",
                    Icon = Microsoft.WindowsAPICodePack.Dialogs.TaskDialogStandardIcon.Error,
                    InstructionText = "Keine Spalten ausgewählt",
                    Text = "Wählen Sie mindestens eine Spalte aus.",
                });

                return;
            }

            DialogResult = true;
            CloseAction();
        }

        /// <summary>
        /// A top-level item with Id 0 is swapped for a childless item with a null Item, so it
        /// yields null. For example, if the empty item and object 5 are checked, the result is
        /// null, 5. The tree is walked again on every access.
        /// </summary>
        public IEnumerable<int?> AllSelectedObjectIds => GetAllSelectedObjects(TreeViewItems
            .Select(e => e.Item.Id == 0 ? new TreeViewItem(null, e.IsChecked ?? false, new TreeViewItem[] { }) : e));

        /// <summary>
        /// The walk is pre-order. A node is yielded only when IsChecked is true; partially selected
        /// (null) nodes contribute only their checked descendants.
        /// </summary>
        private IEnumerable<int?> GetAllSelectedObjects(IEnumerable<TreeViewItem> items)
        {
            foreach (var item in items)
            {
                if (item.IsChecked == true)
                    yield return item.Item?.Id;

                foreach (var id in GetAllSelectedObjects(item.Children))
                    yield return id;
            }
        }

        #region Select all tree view items

        private bool isUpdatingIsCheckedInternally;

        public ICommand SelectAllTreeViewItemsCommand { get; }

        /// <summary>
        /// The result is true when every node at every depth is true. It is false when every root
        /// is false, which under the tri-state rule means nothing is checked. Otherwise it is null.
        /// </summary>
        public bool? AreAllTreeViewItemsSelected
        {
            get
            {
                if (!TreeViewItems.All(e => e.IsChecked == true && AreAllChildrenChecked(e.Children)))
                {
                    if (!TreeViewItems.Any(e => e.IsChecked != false)) return false;
                    return null;
                }
                return true;
            }
        }

        private bool AreAllChildrenChecked(ObservableCollection<TreeViewItem> children)
        {
            foreach (var c in children)
            {
                if (c.IsChecked != true || !AreAllChildrenChecked(c.Children))
                    return false;
            }
            return true;
        }

        private void SelectAllTreeViewItems()
        {
            isUpdatingIsCheckedInternally = true;
            // Both null and false map to true here, so a mixed or empty selection selects
            // everything, and only a full selection clears everything.
            SetIsCheckedState(!AreAllTreeViewItemsSelected ?? true, TreeViewItems);
            isUpdatingIsCheckedInternally = false;
            OnPropertyChanged(nameof(AreAllTreeViewItemsSelected));
        }

        private void SetIsCheckedState(bool isChecked, ObservableCollection<TreeViewItem> items)
        {
            foreach (var item in items)
            {
                // Children are set before their parent. This way the parent's setter already sees
                // the children's new state, and setting false is not treated as the toggle
                // described in the setter.
                if (item.Children.Any())
                    SetIsCheckedState(isChecked, item.Children);
                item.IsChecked = isChecked;
            }
        }
        #endregion

        #region Select items with values

        public ICommand SelectItemsWithValuesCommand { get; }

        private void OnSelectItemsWithValues(object parameter)
        {
            // The walk is post-order, so each parent is set after its children and its null can
            // stay null when a child has values.
            void SelectValues(TreeViewItem item)
            {
                foreach (var i in item.Children)
                    SelectValues(i);

                // An item is checked exactly when its id is among objectIdsWithValues; the empty
                // object has id 0, which matches a mapped null. Null leaves it unchecked itself
                // (false without checked children).
                item.IsChecked = objectIdsWithValues.Contains(item.Item?.Id) ? true : null;
            }

            foreach (var item in TreeViewItems)
                SelectValues(item);
        }
        #endregion

        #region Search
        public QuickSearch QuickSearch { get; }

        private void FilterItems(QuickSearch search)
        {
            // Nothing happens when no search is active.
            if (search.IsSearching)
            {
                string searchText = search.SearchText.ToLower();
                foreach (var item in TreeViewItems)
                    item.SetIsSearchResult(searchText);
            }
        }
        #endregion

        public ICommand ResetColumnOrderCommand { get; }

        #region IDisposable
        /// <summary>
        /// Disposing each root item detaches it from its direct children's change events.
        /// </summary>
        bool disposedValue;
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (var item in TreeViewItems)
                        item.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// One node of the column tree. It wraps a business object, owns its child nodes and
        /// derives its partial state from them.
        /// </summary>
        public class TreeViewItem : ViewModel, IDisposable
        {
            public ObservableCollection<TreeViewItem> Children { get; } = new ObservableCollection<TreeViewItem>();

            public TreeViewItem(BusinessBaseObjectListDto businessBaseObject, bool isChecked, IEnumerable<TreeViewItem> children)
            {
                // Select-all is enabled unless the whole branch is already true. Deselect-all is
                // enabled unless the whole branch is already false. Double-click needs children.
                SelectAllChildrenCommand = new RelayCommand(SelectAllChildren, _ => !IsBranchFullyChecked);
                DeselectAllChildrenCommand = new RelayCommand(DeselectAllChildren, _ => !IsBranchFullyUnchecked);
                DoubleClickCommand = new RelayCommand(OnDoubleClick, _ => HasChildren);

                Item = businessBaseObject;
                foreach (var child in children)
                {
                    // The node listens to each child so it can recompute its own state when a
                    // child's check state changes.
                    child.PropertyChanged += ChildPropertyChanged;
                    Children.Add(child);
                }
                // A node that is not itself selected starts as null if any child is true or null,
                // and as false otherwise.
                this.isChecked = isChecked ? true : ChildrenCheckedValue;
            }

            private void ChildPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // A node that is itself true stays true. Otherwise its state follows its children.
                // IsChecked is raised in every case, so the change keeps bubbling to ancestors
                // and, at the root, to the selector.
                if (e.PropertyName == nameof(IsChecked))
                {
                    if (IsChecked != true)
                        isChecked = ChildrenCheckedValue;
                    OnPropertyChanged(nameof(IsChecked));
                }
            }

            public BusinessBaseObjectListDto Item { get; }

            private bool isExpanded = true;
            public bool IsExpanded
            {
                get { return isExpanded; }
                set
                {
                    if (isExpanded == value) return;
                    isExpanded = value;
                    OnPropertyChanged();
                }
            }

            public bool HasChildren => Children.Any();

            /// <summary>
            /// Returns null when any child is true or null. It also returns false for a node with
            /// no children.
            /// </summary>
            private bool? ChildrenCheckedValue => Children.Any(c => c.IsChecked != false) ? null : false;

            private bool? isChecked;
            public bool? IsChecked
            {
                get
                {
                    return isChecked;
                }
                set
                {
                    if (isChecked.Equals(value))
                        return;

                    // Normalises the incoming value. Without checked children, null becomes false.
                    // With checked children, false toggles the node itself, since the node cannot
                    // read as fully unchecked: a checked node becomes null and a null one (which a
                    // click on it sends as false) becomes true.
                    var childrenCheckedValue = ChildrenCheckedValue;
                    if (childrenCheckedValue == false)  
                        value = value ?? false;
                    else if (childrenCheckedValue == null)
                        value = value == false ? (isChecked == true ? null : true) : value;

                    isChecked = value;

                    // The branch properties depend on the whole subtree, so they are announced
                    // whenever this node changes.
                    OnPropertyChanged(nameof(IsBranchFullyChecked));
                    OnPropertyChanged(nameof(IsBranchFullyUnchecked));
                    OnPropertyChanged(nameof(IsChecked));
                }
            }

            /// <summary>
            /// The check recurses over all descendants. A leaf only needs to be true itself.
            /// </summary>
            private bool IsBranchFullyChecked => IsChecked == true && Children.All(c => c.IsBranchFullyChecked);
            private bool IsBranchFullyUnchecked => IsChecked == false && Children.All(c => c.IsBranchFullyUnchecked);

            #region Select branch operations

            public ICommand SelectAllChildrenCommand { get; }
            private void SelectAllChildren(object obj) => SetChildrenCheckedState(true);

            public ICommand DeselectAllChildrenCommand { get; }
            private void DeselectAllChildren(object obj) => SetChildrenCheckedState(false);
            #endregion

            /// <summary>
            /// Each child is set first and then its own subtree, and this node is set last. Every
            /// child change also triggers ChildPropertyChanged on this node along the way.
            /// </summary>
            private void SetChildrenCheckedState(bool isChecked)
            {
                foreach (var child in Children)
                {
                    child.IsChecked = isChecked;
                    child.SetChildrenCheckedState(isChecked);
                }
                IsChecked = isChecked;
            }
            public ICommand DoubleClickCommand { get; }

            /// <summary>
            /// The double-click swaps between the node alone and its children alone. From true, all
            /// descendants become checked and the node becomes null. From null, the descendants are
            /// cleared and the node becomes true. False does nothing.
            /// </summary>
            private void OnDoubleClick(object parameter)
            {
                if (IsChecked == true)
                {
                    SelectAllChildren(parameter);
                    IsChecked = null;
                }
                else if (IsChecked == null)
                {
                    DeselectAllChildren(parameter);
                    IsChecked = true;
                }
            }

            #region Search Layout

            private bool isSearchResult;
            public bool IsSearchResult
            {
                get { return isSearchResult; }
                set
                {
                    if (isSearchResult == value) return;
                    isSearchResult = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// The walk is post-order. A node counts as a search result when any child does or when
            /// its display name contains the text, ignoring case under the current culture, so the
            /// ancestors of matches stay marked.
            /// </summary>
            internal void SetIsSearchResult(string searchText)
            {
                foreach (var child in Children)
                    child.SetIsSearchResult(searchText);

                if (Children.Any(c => c.IsSearchResult) == true)
                {
                    IsSearchResult = true;
                }
                else
                {
                    var displayName = new BaseObjectDisplayNameConverter().Convert(Item, null, null, null).ToString();
                    IsSearchResult = displayName.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0;
                }
            }

            #endregion

            #region IDisposable
            private bool disposedValue;

            /// <summary>
            /// Only the handlers on direct children are removed. Deeper descendants are not
            /// disposed here.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    if (disposing)
                    {
                        foreach (var child in Children)
                            child.PropertyChanged -= ChildPropertyChanged;
                    }
                    disposedValue = true;
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            #endregion
        }

    }
}
