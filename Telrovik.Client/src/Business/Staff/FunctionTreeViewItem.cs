/*
 * Shows the function allocations of a group or person as a checkbox tree built by reflection over
 * the Functions class, and writes the allocations back to the edited property. Each node starts
 * from the matching allocation in the initial Value. When a node's IsChecked changes, the owner
 * flattens the whole tree and replaces Value with every node's non-null allocation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Staff
{
    /// <summary>
    /// Editor item for the function allocations of a group or person, shown as the tree of
    /// <see cref="Functions"/>. A node is allowed (true), denied (false) or not allocated (null).
    /// </summary>
    internal class FunctionTreeViewItem : ControlItem
    {
        public FunctionTreeViewItem(object sourceObject, string property, DisplayAttribute displayAttribute)
            : base(sourceObject, property, displayAttribute, null)
        {
            // A missing or non-collection Value starts the tree with no allocations.
            var allocations = (Value as IEnumerable<FunctionAllocationDto>)?.ToList() ?? new List<FunctionAllocationDto>();
            Nodes = CreateNodes(typeof(Functions), allocations).ToArray();
        }

        public IEnumerable<FunctionNode> Nodes { get; }

        /// <summary>
        /// Each public static Function field is a node; its children are the fields of the nested
        /// class named after it plus "Functions".
        /// </summary>
        private IEnumerable<FunctionNode> CreateNodes(System.Type type, List<FunctionAllocationDto> allocations)
        {
            // Only public static fields typed Function become nodes; other members of the class
            // are ignored.
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(Function)))
            {
                var function = (Function)field.GetValue(null);
                // Example: a field X takes its children from a nested type XFunctions; without
                // such a type the node is a leaf.
                var childType = type.GetNestedType(field.Name + "Functions");
                var children = childType != null ? CreateNodes(childType, allocations).ToArray() : new FunctionNode[0];
                // The DisplayAttribute name is shown when present, otherwise the field name; the
                // allocation is the first one whose Number equals the function's Value.
                yield return new FunctionNode(this, function.Value, field.GetCustomAttribute<DisplayAttribute>()?.Name ?? field.Name,
                    field.GetCustomAttribute<DisplayAttribute>()?.Description, allocations.FirstOrDefault(a => a.Number == function.Value), children);
            }
        }

        private void OnNodeChanged()
        {
            // Inherited allocations are non-null too, so they are written back along with the
            // direct ones, in depth-first order.
            Value = Flatten(Nodes).Where(n => n.Allocation != null).Select(n => n.Allocation).ToArray();
        }

        /// <summary>
        /// Depth-first, with each node before its children.
        /// </summary>
        private static IEnumerable<FunctionNode> Flatten(IEnumerable<FunctionNode> nodes)
            => nodes.SelectMany(n => new[] { n }.Concat(Flatten(n.Children)));

        internal class FunctionNode : ViewModel
        {
            private readonly FunctionTreeViewItem owner;

            public FunctionNode(FunctionTreeViewItem owner, uint number, string name, string description, FunctionAllocationDto allocation, IEnumerable<FunctionNode> children)
            {
                this.owner = owner;
                Number = number;
                Name = name;
                Description = description;
                Allocation = allocation;
                Children = children;
            }

            public uint Number { get; }

            public string Name { get; }

            public string Description { get; }

            public IEnumerable<FunctionNode> Children { get; }

            public FunctionAllocationDto Allocation { get; private set; }

            /// <summary>
            /// Inherited allocations name the group they come from and cannot be changed here.
            /// </summary>
            public bool IsImplicit => !string.IsNullOrEmpty(Allocation?.ImplicitThrough);

            public bool? IsChecked
            {
                // No allocation reads as null; otherwise Allow is true and any other permission is
                // false.
                get => Allocation == null ? null : Allocation.Permission == FunctionPermission.Allow;
                set
                {
                    // Inherited nodes ignore changes, as do assignments of the current state.
                    if (IsChecked == value || IsImplicit)
                        return;
                    // The new DTO has only Number and Permission, so a changed node becomes a
                    // direct allocation; null removes the node from the written Value.
                    Allocation = value == null
                        ? null
                        : new FunctionAllocationDto { Number = Number, Permission = value.Value ? FunctionPermission.Allow : FunctionPermission.Deny };
                    OnPropertyChanged(nameof(IsChecked));
                    owner.OnNodeChanged();
                }
            }

            public override string ToString() => Name;
        }
    }
}
