using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Telrovik.Umberto.Common
{
    /// <summary>
    /// Top-level entry of the main window's tree: one unit of the installation's configuration,
    /// saved by AcceptChanges.
    /// </summary>
    internal abstract class RootNode : ViewModel, IChangeTracking
    {
        private IEnumerable<LeafNode> children = Enumerable.Empty<LeafNode>();

        public virtual string Title => DisplayNameAttributeAccessor.GetDisplayName(this);

        public IEnumerable<LeafNode> Children
        {
            get => children;
            protected set
            {
                children = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsChanged));
            }
        }

        public IEnumerable<MenuCommand> ContextMenuCommands { get; protected set; } = Enumerable.Empty<MenuCommand>();

        /// <summary>
        /// Commands of the children's context menus; the child is the command parameter.
        /// </summary>
        public IEnumerable<MenuCommand> ChildContextMenuCommands { get; protected set; } = Enumerable.Empty<MenuCommand>();

        public abstract bool IsChanged { get; }

        public abstract void AcceptChanges();
    }
}
