/*
 * Drives a list of business base objects that can be shown either flat or as a tree built from
 * each DTO's ParentId. Item view models come from SourceDtos through the shared generator in
 * CreateSourceObjects. Filtering takes two steps: OnFiltering first works out the set of search
 * hits, and FilterItem then checks each item against that set. Starting a search saves the
 * expansion state of every item and expands all of them; ending the search restores the saved
 * state. Holding Shift switches the expand and collapse commands between their one-level and
 * all-level forms, and GetSettings and RestoreSettings persist the tree mode along with the
 * criteria.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Business.Extensions;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.Settings.ViewModelSettings;
using Telrovik.Shared;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Telrovik.Client.Business.Base
{
    [CorrespondingView(typeof(BusinessBaseObjectListControl))]
    abstract class BusinessBaseObjectList<
        TPreviewBase, TBase, TSumme, TBebuchbar, TEditor
    > : ListWithEditor<TPreviewBase, TBase, TEditor>,
        IWatchesKeyUpDown, ICustomSortProvider
        where TPreviewBase : BusinessBaseObjectListDto
        where TBase : TPreviewBase
        where TSumme : TBase, IBusinessBaseSummeDto, new()
        where TBebuchbar : TBase, IBusinessBaseBebuchbarDto, new()
        where TEditor : EditorViewModel, IBusinessBaseObjectEditor
    {
        /// <summary>
        /// The generator is a static field, so one instance is shared by every list of the same
        /// closed generic type, and so is the item view model type it reports.
        /// </summary>
        protected override Type ItemViewModelType { get; }
            = itemViewModelGenerator.Type;

        protected static readonly ItemViewModelGenerator<
            TPreviewBase,
            ExpandableListItemViewModel<TPreviewBase>
        > itemViewModelGenerator
            = new ItemViewModelGenerator<
                TPreviewBase,
                ExpandableListItemViewModel<TPreviewBase>
            >();

        protected BusinessBaseObjectList()
        {
            // The snapshot lambda and the setter let ShowDeletedItems be read and written back as
            // a criterion value.
            CriteriaHandler(
                () => new { ShowDeletedItems },
                o => ShowDeletedItems = o.ShowDeletedItems);

            SetParentCommand = new UICommand(
                "Neu zuordnen",
                "ParentChild",
                null,
                OnRelocate,
                CanRelocateItems);

            // The one-level and all-level expand commands both call ExpandTreeLevel, which checks
            // Shift itself to decide how far to expand. They share the OemPlus gesture because
            // ExpandTreeLevelCommand exposes only one of them at a time.
            expandSingleTreeLevelCommand = new UICommand(
                "Eine Ebene aufklappen",
                "ExpandTreeLevelIcon",
                new KeyGesture(Key.OemPlus),
                _ => ExpandTreeLevel(),
                _ => isTreeViewEnabled
            );
            expandAllTreeLevelCommand = new UICommand(
                "Alle Ebenen aufklappen",
                "ExpandAllIcon",
                new KeyGesture(Key.OemPlus),
                _ => ExpandTreeLevel(),
                _ => IsTreeViewEnabled
            );
            // The one-level forms are the defaults; OnKeyDown and OnKeyUp swap them while Shift is
            // held.
            ExpandTreeLevelCommand = expandSingleTreeLevelCommand;

            collapseSingleTreeLevelCommand = new UICommand(
                "Eine Ebene zuklappen",
                "CollapseTreeLevelIcon",
                new KeyGesture(Key.OemMinus),
                _ => CollapseTreeLevel(false),
                _ => isTreeViewEnabled
            );
            collapseAllTreeLevelCommand = new UICommand(
                "Alle Ebenen zuklappen",
                "CollapseAllIcon",
                new KeyGesture(Key.OemMinus),
                _ => CollapseTreeLevel(true),
                _ => isTreeViewEnabled
            );
            CollapseTreeLevelCommand = collapseSingleTreeLevelCommand;
        }

        public override bool CanSeeDeletedItems
            => GlobalResources.CurrentPerson.SatisfiesFunction(
                Functions.StammdatenBearbeiten);

        /// <summary>
        /// A cancelled parent selection returns before any editor is built. The editor is created
        /// through reflection with the argument 0, so TEditor needs a constructor that accepts it.
        /// Only CommunicationException and TimeoutException are turned into dialogs here.
        /// </summary>
        protected async override void OpenCreateEditor()
        {
            var newOptions = GetNewOptions();
            if (newOptions == null)
                return;

            var editor = (TEditor)Activator.CreateInstance(typeof(TEditor), 0);
            try
            {
                // The wait cursor stays until the awaited Open completes.
                using (new WaitCursor())
                {
                    editor.LoadEmpty(newOptions.Value.ParentDto, newOptions.Value.IsConcreteType);
                    await editor.Open();
                }
            }
            catch (CommunicationException ex)
            {
                ShowCommunicationError(ex);
            }
            catch (TimeoutException)
            {
                ShowDialog(new TaskDialog
                {
                    Caption = "Fehler beim Anlegen " + EntityDisplay.Accusative,
                    InstructionText = $"{EntityDisplay.NameWithArticle.FirstLetterToUpper()} konnte nicht erstellt werden",
                    Text = "Der Vorgang konnte nicht innerhalb eines vorgegebenen Zeitraums durchgeführt werden. Versuchen Sie es später noch einmal.",
                    Icon = TaskDialogStandardIcon.Error
                });
            }
        }

        /// <summary>
        /// FaultException derives from CommunicationException, so a server fault reaches this
        /// method through that catch and its message becomes the dialog text. Any other
        /// communication error gets generic text, with the exception message in the footer.
        /// </summary>
        private void ShowCommunicationError(Exception ex)
        {
            var dialog = new TaskDialog
            {
                Caption = "Fehler beim Anlegen " + EntityDisplay.Accusative,
                InstructionText = $"{EntityDisplay.NameWithArticle.FirstLetterToUpper()} konnte nicht erstellt werden",
                Icon = TaskDialogStandardIcon.Error
            };
            if (ex is FaultException fault)
            {
                dialog.Text = fault.Message;
            }
            else
            {
                dialog.Text = "Es ist ein unbekannter Fehler aufgetreten. Versuchen Sie es später noch einmal.";
                dialog.FooterText = ex.Message;
            }
            ShowDialog(dialog);
        }

        /// <summary>
        /// Deleted DTOs are not offered as parents. A DTO passes if it does not implement
        /// INotDeletable or if its DeletedAt has no value. A dialog result of false or null
        /// produces null, which callers treat as cancel.
        /// </summary>
        protected (IBusinessBaseSummeDto ParentDto, bool IsConcreteType)? GetNewOptions()
        {
            var parentSelector
                = new ParentSelector<TSumme, TBebuchbar>(
                    this.SourceDtos.Where(o => !(o is INotDeletable nd) || !nd.DeletedAt.HasValue));
            if (parentSelector.ShowDialog(this) != true)
                return null;

            return (parentSelector.SelectedParent, parentSelector.IsConcreteType);
        }

        bool isTreeViewEnabled;
        /// <summary>
        /// Setting the current value again returns early and so skips the costly rebuild. When no
        /// source objects exist yet, such as during settings restore before loading, only the flag
        /// is stored and the tree is built on the next load.
        /// </summary>
        public bool IsTreeViewEnabled
        {
            get => isTreeViewEnabled;
            set
            {
                if (isTreeViewEnabled == value)
                    return;
                isTreeViewEnabled = value;
                OnPropertyChanged(nameof(IsTreeViewEnabled));
                // The tree level commands can run in tree mode only.
                foreach (var command in new[] { expandSingleTreeLevelCommand, expandAllTreeLevelCommand, collapseSingleTreeLevelCommand, collapseAllTreeLevelCommand })
                    command.Requery();
                if (this.SourceObjects != null)
                {
                    var newSourceObjects = CreateSourceObjects();
                    SetSourceObjects(newSourceObjects);
                    FilterList();
                    // Live filtering is applied again because SetSourceObjects has replaced the
                    // collection it belonged to.
                    ExpandableWrapper.SetLiveFiltering(SourceObjects, value);
                }
            }
        }

        UICommand setParentCommand;
        public UICommand SetParentCommand
        {
            get => setParentCommand;
            protected set
            {
                if (object.Equals(setParentCommand, value))
                    return;
                setParentCommand = value;
                OnPropertyChanged(nameof(SetParentCommand));
            }
        }

        /// <summary>
        /// The comparison with true turns a null SelectedDtos into false. DTOs that do not
        /// implement INotDeletable are ignored, and a single deleted DTO among the selection blocks
        /// duplication.
        /// </summary>
        public override bool CanDuplicate()
            => base.CanDuplicate()
            && SelectedDtos
                ?.OfType<INotDeletable>()
                .All(dto => !dto.DeletedAt.HasValue) == true;

        /// <summary>
        /// The array is materialised so that the nested loops and the returned collection work on
        /// the same instances.
        /// </summary>
        protected override IEnumerable CreateSourceObjects()
        {
            var createdItemViewModels
                = itemViewModelGenerator.GenerateItemViewModels(SourceDtos).ToArray();

            if (isTreeViewEnabled)
            {
                // Each item gets as children the items whose ParentId equals its Id; for example,
                // with A (Id 1) and B (ParentId 1), B is added to A.Children. Children stay in the
                // returned flat array as well. The pairing is quadratic in the number of items.
                foreach (var itemViewModel in createdItemViewModels)
                {
                    foreach (var child in createdItemViewModels
                        .Where(i => i.Dto.ParentId == itemViewModel.Dto.Id))
                    {
                        itemViewModel.Children.Add(child);
                    }
                }
            }
            return createdItemViewModels;
        }

        HashSet<ExpandableWrapper> searchResults;
        /// <summary>
        /// The hit set is computed once per filter pass, so FilterItem only has to test membership.
        /// A null set means no search is active and nothing is restricted.
        /// </summary>
        protected override void OnFiltering()
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                if (IsTreeViewEnabled)
                {
                    // Starting only from root wrappers, the recursion visits each node once and
                    // pulls in the ancestors of every hit.
                    searchResults = new HashSet<ExpandableWrapper>
                        (GetMatchingWrappers
                            (SourceObjects
                                .Cast<ExpandableWrapper>()
                                .Where(w => w.Parent == null)));
                }
                else
                {
                    searchResults = new HashSet<ExpandableWrapper>
                        (SourceObjects.Cast<ExpandableWrapper>().Where(base.FilterItem));
                }
            }
            else
            {
                searchResults = null;
            }
            base.OnFiltering();
        }
        /// <summary>
        /// Walks the tree depth-first and yields matching descendants before their parent. The
        /// parent is yielded when it matches itself or when any descendant matched. For example,
        /// for root R not matching and child C matching, the order is C, then R. The HashSet in
        /// OnFiltering consumes this lazy iterator in full.
        /// </summary>
        IEnumerable<ExpandableWrapper> GetMatchingWrappers(IEnumerable<ExpandableWrapper> source)
        {
            foreach (var wrapper in source)
            {
                var hasChild = false;
                foreach (var c in GetMatchingWrappers(wrapper.Children))
                {
                    hasChild = true;
                    yield return c;
                }
                // Because of short-circuiting, a node is tested against the search only when none
                // of its descendants matched.
                if (hasChild || base.FilterItem(wrapper))
                {
                    yield return wrapper;
                }
            }
        }

        /// <summary>
        /// An item stays visible only if the wrapper filter passes and, during a search, the item
        /// is in the hit set.
        /// </summary>
        protected override bool FilterItem(object item)
        {
            return ExpandableWrapper.Filter(item)
                && (searchResults == null
                || searchResults.Contains(item));
        }

        (ExpandableWrapper Wrapper, bool IsExpanded)[] beforeSearchWrapperStates;
        /// <summary>
        /// Every item is expanded so that hits inside collapsed branches can be seen. The prior
        /// states are kept for OnSearchEnded, which needs this method to have run first because it
        /// reads the saved array.
        /// </summary>
        protected override void OnSearchStarting()
        {
            beforeSearchWrapperStates = Expanders
                .Select(e => (Wrapper: (ExpandableWrapper)e, e.IsExpanded))
                .ToArray();
            foreach (var expander in Expanders)
            {
                expander.IsExpanded = true;
            }
            base.OnSearchStarting();
        }
        protected override void OnSearchEnded()
        {
            // The saved expansion state of each wrapper is restored, and the array is cleared for
            // the next search.
            foreach (var (wrapper, isExpanded) in beforeSearchWrapperStates)
            {
                wrapper.IsExpanded = isExpanded;
            }
            beforeSearchWrapperStates = null;
            base.OnSearchEnded();
        }

        /// <summary>
        /// Requires either function and a list item whose DTO is writable. Any other parameter,
        /// including null, yields false.
        /// </summary>
        private bool CanRelocateItems(object parameter)
        {
            if (GlobalResources.CurrentPerson.SatisfiesFunction(Functions.StammdatenBearbeiten) ||
                GlobalResources.CurrentPerson.SatisfiesFunction(Functions.Administration))
            {
                return parameter is IListItemViewModel<BusinessBaseObjectListDto> item
                    && item.Dto.IsWritable;
            }
            return false;
        }

        private void OnRelocate(object parameter)
        {
            try
            {
                // Summe DTOs ordered by Nummer are passed as the possible new parents. The lists
                // are refreshed only when the dialog returns true, and only FaultException is
                // caught here.
                if (new Relocator(
                        SelectedDtos,
                        SourceDtos.OfType<IBusinessBaseSummeDto>().OrderBy(o => o.Nummer)).ShowDialog(this) == true)
                    RefreshLists();
            }
            catch (FaultException fe)
            {
                this.ShowDialog(new TaskDialog
                {
                    Caption = "Zuordnung fehlgeschlagen",
                    Icon = TaskDialogStandardIcon.Error,
                    InstructionText = $"{EntityDisplay.NameWithArticle.FirstLetterToUpper()} konnte nicht zugeordnet werden",
                    Text = fe.Message
                });
            }
        }

        /// <summary>
        /// The tree flag is stored next to the criteria so that RestoreSettings can bring the view
        /// mode back.
        /// </summary>
        public override ViewModelSettings GetSettings()
        {
            var viewModelSettings = GetSettings<BusinessBaseObjectListSettings>();
            viewModelSettings.CriteriaPropertyValues.AddRange(
                GetCriteriaPropertyValues());

            viewModelSettings.IsTreeViewEnabled = IsTreeViewEnabled;

            return viewModelSettings;
        }

        protected override void RestoreSettings(ViewModelSettings viewModelSettings)
        {
            // The base settings are restored first; setting the tree flag afterwards then rebuilds
            // the objects only if they are already loaded.
            base.RestoreSettings(viewModelSettings);
            if (viewModelSettings is BusinessBaseObjectListSettings bboSettings)
            {
                IsTreeViewEnabled = bboSettings.IsTreeViewEnabled;
            }
        }

        /// <summary>
        /// With no sorted column, the list falls back to Nummer ascending. The order is computed
        /// once here from the current expanders, and the comparer is built on that result, so it
        /// reflects the tree as it stood when this method was called.
        /// </summary>
        public IComparer GetCustomSort()
        {
            var columnDescriptions = DataGridAccessor.GetColumnSortDescriptions().ToList();
            if (!columnDescriptions.Any())
            {
                columnDescriptions.Add(new ColumnSortDescription
                    (nameof(BusinessBaseObjectListDto.Nummer), ListSortDirection.Ascending));
            }
            return new ExpandableWrapperComparer(
                new ExpandableWrapperSorter<ExpandableListItemViewModel<TPreviewBase>>(columnDescriptions, itemViewModelGenerator.Type)
                    .BuildSortedExpandableWrappers(Expanders)
            );
        }

        protected override void OnListDtoChanged()
        {
            // The Ids of collapsed items are captured before the base reload, so collapse state is
            // carried over by DTO Id. Items that are new after the reload keep their default
            // expansion.
            var notExpandedIds
                = this.Expanders
                    .Where(e => !e.IsExpanded)
                    .Select(e => e.Dto.Id)
                    .ToArray();

            base.OnListDtoChanged();

            // The filter is attached again to the default view of the current SourceObjects, and
            // live filtering is set again to match the tree mode.
            CollectionViewSource.GetDefaultView(SourceObjects).Filter = FilterItem;
            ExpandableWrapper.SetLiveFiltering(SourceObjects, IsTreeViewEnabled);

            foreach (var expander in this.Expanders.Where(e => notExpandedIds.Contains(e.Dto.Id)))
            {
                expander.IsExpanded = false;
            }
        }

        /// <summary>
        /// Every source object must be this item type for the cast to succeed. The cast is
        /// evaluated again on each enumeration, so it always reflects the current SourceObjects.
        /// </summary>
        IEnumerable<ExpandableListItemViewModel<TPreviewBase>> Expanders => SourceObjects.Cast<ExpandableListItemViewModel<TPreviewBase>>();
        UICommand expandTreeLevelCommand, expandSingleTreeLevelCommand, expandAllTreeLevelCommand;
        public UICommand ExpandTreeLevelCommand
        {
            get => expandTreeLevelCommand;
            private set
            {
                if (object.Equals(expandTreeLevelCommand, value))
                    return;
                expandTreeLevelCommand = value;
                OnPropertyChanged(nameof(ExpandTreeLevelCommand));
            }
        }

        /// <summary>
        /// With Shift held, every collapsed expandable item is expanded. Otherwise only the
        /// shallowest collapsed level opens; for example, with collapsed items at depths 1 and 2,
        /// only the depth-1 items are expanded. ToList finishes the query before any IsExpanded
        /// changes, so the lazily computed minimum does not shift during the pass.
        /// </summary>
        private void ExpandTreeLevel()
        {
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                Expanders.Where(e => e.IsExpandable && !e.IsExpanded).ToList().ForEach(e => e.IsExpanded = true);
            }
            else
            {
                var unexpanded = Expanders.Where(e => e.IsExpandable && !e.IsExpanded).Select(e => e.Depth);
                if (unexpanded.Any())
                {
                    Expanders.Where(e => e.Depth == unexpanded.Min() && e.IsExpandable && !e.IsExpanded)
                        .ToList().ForEach(e => e.IsExpanded = true);
                }
            }
        }

        UICommand collapseTreeLevelCommand, collapseSingleTreeLevelCommand, collapseAllTreeLevelCommand;
        public UICommand CollapseTreeLevelCommand
        {
            get => collapseTreeLevelCommand;
            private set
            {
                if (object.Equals(collapseTreeLevelCommand, value))
                    return;
                collapseTreeLevelCommand = value;
                OnPropertyChanged(nameof(CollapseTreeLevelCommand));
            }
        }

        /// <summary>
        /// Collapsing one level closes the deepest expanded level that has a visible item; for
        /// example, with expanded visible items at depths 0 and 1, the depth-1 items are closed.
        /// Visibility is used only to pick the depth. Every expanded item at that depth is then
        /// collapsed, whether it is visible or not.
        /// </summary>
        private void CollapseTreeLevel(bool allLevels)
        {
            if (allLevels)
            {
                Expanders.Where(e => e.IsExpandable && e.IsExpanded).ToList().ForEach(e => e.IsExpanded = false);
            }
            else
            {
                var expandedDepths = Expanders
                    .Where(e => e.IsExpandable && e.IsExpanded && e.Visibility == Visibility.Visible)
                    .Select(e => e.Depth);
                if (expandedDepths.Any())
                {
                    Expanders.Where(e => e.Depth == expandedDepths.Max() && e.IsExpandable && e.IsExpanded)
                        .ToList().ForEach(e => e.IsExpanded = false);
                }
            }
        }

        /// <summary>
        /// Only the Shift keys count; other keys leave the one-level commands in place.
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key is Key.LeftShift or Key.RightShift)
            {
                ExpandTreeLevelCommand = expandAllTreeLevelCommand;
                CollapseTreeLevelCommand = collapseAllTreeLevelCommand;
            }
        }

        /// <summary>
        /// Releasing either Shift key restores the one-level commands, and the property change
        /// notifications rebind the controls.
        /// </summary>
        public void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key is Key.LeftShift or Key.RightShift)
            {
                ExpandTreeLevelCommand = expandSingleTreeLevelCommand;
                CollapseTreeLevelCommand = collapseSingleTreeLevelCommand;
            }
        }
    }
}
