/*
 * Moves one or more objects under a new parent in a hierarchy. The constructor builds a table of
 * descendants from the candidate parents and removes each moved object and its descendants from
 * the candidates. It then wraps every moved object in a RelocateObject with an editable ParentId.
 * Setting ParentId copies the choice to all wrappers, and their change events refresh the ancestor
 * path and indents. The default action writes each ParentId into its DTO and sends it to the
 * service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Base
{
    [CorrespondingView(typeof(RelocatorWindow))]
    [HelpPage("Grundobjekte_Bedienung")]
    internal class Relocator
        : DialogViewModel
    {
        /// <summary>
        /// Maps a parent id to the ids of all its descendants among the candidates, not only its
        /// direct children.
        /// </summary>
        private readonly IDictionary<int /* Id */, ICollection<int> /* children Ids */> children
            = new Dictionary<int, ICollection<int>>();

        private readonly IDictionary<int /* Id */, IHasParentDto> parents;

        public Relocator(IEnumerable<IHasParentDto> objects, IEnumerable<IHasParentDto> parents)
        {
            foreach (var p in parents)
            {
                // Example: for a chain 1 ← 2 ← 3, processing 3 adds it to the sets of both 2 and
                // 1.
                AddChildren(parents.ToDictionary(p2 => p2.Id), p);
            }

            foreach (var obj in objects)
            {
                children.TryGetValue(obj.Id, out var currentChildren);
                if (currentChildren == null)
                    currentChildren = new int[0];

                // Excluding the object and its descendants keeps it from being placed under itself
                // or its own subtree. The filter stays lazy until ToDictionary below.
                parents = parents.Where(p => p.Id != obj.Id && !currentChildren.Contains(p.Id));
            }

            this.parents = parents.ToDictionary(p => p.Id);

            RelocateObjects =
                objects.Select(o => new RelocateObject(o)).ToArray();
            foreach (var o in RelocateObjects)
            {
                o.PropertyChanged += PropertyChanged_PropertyChanged;
            }

            // Preselects the first current parent that is still a candidate. If one is found, the
            // setter copies it to every object; otherwise all objects keep their own parents.
            ParentId = RelocateObjects.FirstOrDefault(o => o.ParentId.HasValue &&
                                                           this.parents.ContainsKey(o.ParentId.Value))?.ParentId;

            SumObjectWarningVisibility = objects.Any(o => o is IBusinessBaseSummeDto) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void AddChildren(IDictionary<int, IHasParentDto> parents, IHasParentDto obj)
        {
            var id = obj.Id;
            // Walks up from obj and adds its id to each ancestor's set. The walk stops at a root
            // or at a parent missing from the dictionary.
            while (obj.ParentId != null)
            {
                if (children.TryGetValue(obj.ParentId.Value, out var currentChildren))
                    currentChildren.Add(id);
                else
                    children.Add(obj.ParentId.Value, new Collection<int> { id });

                if (!parents.TryGetValue(obj.ParentId.Value, out obj))
                    return;
            }
        }

        private void PropertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RelocateObject.ParentId))
                OnPropertyChanged(nameof(ParentList), nameof(CurrentObjectMargin), nameof(SelectorMargin));
        }

        public IEnumerable<RelocateObject> RelocateObjects { get; }

        private int? parentId;
        public int? ParentId
        {
            get => parentId;
            set
            {
                if (Nullable.Equals(parentId, value))
                    return;

                parentId = value;

                OnPropertyChanged(nameof(SelectorMargin));
                OnPropertyChanged();

                // Each copy raises its own change event, which in turn refreshes ParentList and
                // the margins.
                foreach (var r in RelocateObjects)
                    r.ParentId = value;
            }
        }

        public Visibility SumObjectWarningVisibility { get; }

        public IEnumerable<string> ObjectNames
        {
            get
            {
                foreach (var o in RelocateObjects)
                {
                    yield return o.Dto.ToString();
                }
            }
        }

        /// <summary>
        /// The leading EmptyItem has a null Id, matching a ParentId of null, which means no parent.
        /// </summary>
        public System.Collections.IEnumerable Parents => new[] { new EmptyItem() }.Concat<object>(parents.Values);

        /// <summary>
        /// Ancestors of the selected parent, root first, each with its depth for indenting.
        /// Example: in chain 1 ← 2 ← 3 with 3 selected, 2 then 1 are yielded and reversed to 1
        /// (depth 0) and 2 (depth 1).
        /// </summary>
        public IEnumerable<ParentListItem> ParentList => GetParentList().Reverse().Select(o => new ParentListItem(o, GetDepth(o, parents)));

        private IEnumerable<IHasParentDto> GetParentList()
        {
            // Yields nothing when no parent is selected or the selection is not a candidate. The
            // selected parent itself is never yielded, and the walk ends at the first ancestor
            // missing from the candidates.
            if (ParentId == null || !parents.TryGetValue(ParentId.Value, out var current))
                yield break;

            while (current != null)
            {
                var tmp = current;
                if (tmp.ParentId == null)
                    break;

                if (parents.TryGetValue(tmp.ParentId.Value, out var parent))
                {
                    yield return parent;
                    current = parent;
                }
                else
                {
                    yield break;
                }
            }
        }

        /// <summary>
        /// ParentId must be null or a candidate id, because the indexer throws otherwise. Example:
        /// parent 3 in the chain above has depth 2, giving a left margin of 30.
        /// </summary>
        public Thickness SelectorMargin => new Thickness(multiplicator * (ParentId.HasValue ? GetDepth(parents[ParentId.Value], parents) : 0), 0, 0, 0);

        /// <summary>
        /// Requires at least one object. Once a parent is chosen, the first object points to it, so
        /// in the example its depth is 3 and its margin 45, one step right of the selector.
        /// </summary>
        public Thickness CurrentObjectMargin => new Thickness(multiplicator * GetDepth(RelocateObjects.First(), parents), 0, 0, 0);

        /// <summary>
        /// Counts ParentId steps up to a root. A parent missing from items still counts as one
        /// step, and then the walk ends.
        /// </summary>
        private static int GetDepth(IHasParentDto obj, IDictionary<int, IHasParentDto> items)
        {
            int result = 0;

            while (obj != null && obj.ParentId != null)
            {
                ++result;
                if (items.TryGetValue(obj.ParentId.Value, out var parent))
                    obj = parent;
                else
                    obj = null;
            }

            return result;
        }

        /// <summary>
        /// Indent per depth level, in WPF device-independent units.
        /// </summary>
        private const int multiplicator = 15;

        public class ParentListItem
        {
            private readonly IHasParentDto item;
            private readonly int depth;

            public ParentListItem(IHasParentDto item, int depth)
            {
                this.item = item ?? throw new ArgumentNullException(nameof(item));
                this.depth = depth;
            }

            public Thickness Margin => new Thickness(multiplicator * depth, 0, 0, 0);

            public override string ToString() => item.ToString();
        }

        public class EmptyItem
        {
            public int? Id => null;
            public override string ToString() => "(oberste Ebene)";
        }

        /// <summary>
        /// Keeps the new ParentId apart from the DTO, which is written only when relocating.
        /// </summary>
        public class RelocateObject
            : ViewModel, IHasParentDto
        {
            public RelocateObject(IHasParentDto hasParentDto)
            {
                this.Dto = hasParentDto;
                this.ParentId = hasParentDto.ParentId;
                Id = hasParentDto.Id;
            }

            public IHasParentDto Dto { get; }

            private int? parentId;
            public int? ParentId
            {
                get => parentId;
                set
                {
                    if (Nullable.Equals(parentId, value))
                        return;

                    parentId = value;
                    
                    OnPropertyChanged();
                }
            }

            private int id;
            public int Id
            {
                get => id;
                set
                {
                    if (id == value)
                        return;
                    id = value;
                    
                    OnPropertyChanged();
                }
            }
        }

        protected override void DefaultAction(object parameter)
        {
            var count = RelocateObjects.Count();
            // More than three objects, for example four, run asynchronously behind a cancelable
            // progress dialog; up to three run synchronously under a wait cursor.
            if (count > 3)
            {
                // The dialog closes with a true result before the work starts, so that result is
                // set whatever the later calls return.
                DialogResult = true;
                CloseAction();

                // the easy way to show a progress bar
                var prog = new TaskDialogProgressBar(0, count, 0);
                // Progress<int> posts each value to the synchronization context captured here, and
                // the callback updates the bar.
                var progress = new Progress<int>(i => prog.Value = i);

                var td = new TaskDialog
                {
                    Cancelable = true,
                    Caption = "Neu zuordnen",
                    InstructionText = "Die Objekte werden neu zugeordnet",
                    Text = "Dieser Vorgang kann einige Zeit in Anspruch nehmen.",
                    ProgressBar = prog,
                    StandardButtons = TaskDialogStandardButtons.Cancel
                };

                var cts = new CancellationTokenSource();
                // RelocateAsync throws OperationCanceledException when a service call fails, and
                // that exception type is ignored here.
                try
                {
                    var task = RelocateAsync(progress, cts);
                    td.ShowWithTask(task, cts);
                }
                catch (OperationCanceledException)
                {
                    
                }
            }
            else
            {
                using (new WaitCursor())
                {
                    // The result is false if any call failed.
                    DialogResult = Relocate();
                    CloseAction();
                }
            }
        }

        private bool Relocate()
        {
            foreach (var o in RelocateObjects)
            {
                var objToPersist = o.Dto;
                objToPersist.ParentId = o.ParentId;
                // Stops at the first failing call; objects already sent are not rolled back here.
                if (!SafeExecutor.Execute(() => Service.Instance.Client.Relocate((Dto)objToPersist)))
                    return false;
            }

            return true;
        }

        private async Task RelocateAsync(IProgress<int> progress = null, CancellationTokenSource cts = null)
        {
            int i = 0;
            foreach (var o in RelocateObjects)
            {
                var objToPersist = o.Dto;
                objToPersist.ParentId = o.ParentId;
                // The cancellation token also goes to each service call. A failed call ends the
                // loop with an OperationCanceledException.
                if (!await SafeExecutor.ExecuteAsync(() => Service.Instance.Client.RelocateAsync((Dto)objToPersist, cts?.Token)))
                    throw new OperationCanceledException();

                if(cts != null && cts.IsCancellationRequested)
                    return;

                // Reports the zero-based index of the object just finished, so four objects report
                // 0 to 3.
                progress?.Report(i);
                ++i;
            }
        }
    }
}
