/*
 * Dialog view model that shows cost types as a check-box tree and returns the checked entries that
 * are plain cost types. The constructor builds the nodes recursively from the ParentId links and
 * pre-checks those whose id is in the selected set. Checking or unchecking a node passes the value
 * down to its children. SelectedKostenarten walks the tree depth-first and keeps the checked nodes
 * that hold a KostenartListDto.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    /// <summary>
    /// Chooses Kostenarten in the tree of their Kontengruppen, e.g. those of an Umlage; a checked
    /// group checks its Kostenarten.
    /// </summary>
    [CorrespondingView(typeof(KostenartTreeSelectorWindow))]
    internal class KostenartTreeSelector : DialogViewModel
    {
        public KostenartTreeSelector(IEnumerable<KostenartListBaseDto> kostenarten, IEnumerable<KostenartListBaseDto> selected)
        {
            // Materialized once, because the local function scans the whole array for the children
            // of every node.
            var all = kostenarten.ToArray();
            // A set of ids, so pre-checking compares ids rather than object identity.
            var selectedIds = new HashSet<int>(selected.Select(k => k.Id));
            // Descends through ParentId until a node has no children, so the links must form a
            // tree.
            Node Create(KostenartListBaseDto kostenart) =>
                new Node(kostenart, selectedIds.Contains(kostenart.Id), all.Where(c => c.ParentId == kostenart.Id).Select(Create).ToArray());
            // A root is an entry whose ParentId matches no Id in the list, so an entry whose
            // parent is missing also becomes a root.
            Items = all.Where(k => !all.Any(p => p.Id == k.ParentId)).Select(Create).ToArray();
        }

        public IEnumerable<Node> Items { get; }

        /// <summary>
        /// The checked Kostenarten (groups are not booked on).
        /// </summary>
        public IEnumerable<KostenartListDto> SelectedKostenarten => Flatten(Items).Where(n => n.IsChecked).Select(n => n.Kostenart).OfType<KostenartListDto>().ToArray();

        /// <summary>
        /// Lists each node before its children, depth-first, including every level.
        /// </summary>
        private static IEnumerable<Node> Flatten(IEnumerable<Node> nodes) => nodes.SelectMany(n => new[] { n }.Concat(Flatten(n.Children)));

        internal class Node : ViewModel
        {
            private bool isChecked;

            public Node(KostenartListBaseDto kostenart, bool isChecked, IEnumerable<Node> children)
            {
                Kostenart = kostenart;
                this.isChecked = isChecked;
                Children = children;
            }

            public KostenartListBaseDto Kostenart { get; }

            public IEnumerable<Node> Children { get; }

            public bool IsChecked
            {
                get => isChecked;
                set
                {
                    if (isChecked == value)
                        return;
                    isChecked = value;
                    OnPropertyChanged(nameof(IsChecked));
                    // Each child takes the new value and, if that changes it, passes it on to its
                    // own children.
                    foreach (Node child in Children)
                        child.IsChecked = value;
                }
            }

            public override string ToString() => Kostenart.ToString();
        }
    }
}
