using System;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    /// <summary>
    /// Puts an openable type into the main menu under the given path of groups.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal class TreeMenuItemAttribute : Attribute
    {
        private Type additionalVisibilityProviderType;

        public TreeMenuItemAttribute(string name, params string[] path)
        {
            Name = name;
            Path = path;
        }

        public string Name { get; }

        public string[] Path { get; }

        /// <summary>
        /// Position within the group.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// The function the current person needs to see the entry; 0 for none.
        /// </summary>
        public uint RequiredFunction { get; set; }

        /// <summary>
        /// A type implementing <see cref="IProvidesTreeMenuItemVisibility"/> that can further hide
        /// the entry.
        /// </summary>
        public Type AdditionalVisibilityProviderType
        {
            get => additionalVisibilityProviderType;
            set
            {
                additionalVisibilityProviderType = value;
                AdditionalVisibilityProvider = value == null ? null : (IProvidesTreeMenuItemVisibility)Activator.CreateInstance(value);
            }
        }

        public IProvidesTreeMenuItemVisibility AdditionalVisibilityProvider { get; private set; }
    }

    /// <summary>
    /// Names the provider of the child entries of a menu entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    internal abstract class TreeMenuItemsProviderAttribute : Attribute
    {
        /// <summary>
        /// The <see cref="ITreeMenuItemsProvider"/> type for the entry's type, or null for none.
        /// </summary>
        public abstract Type GetType(Type type);
    }

    /// <summary>
    /// A fault that happened while an entry was opened; handlers set Handled when they reported it.
    /// </summary>
    internal class TreeMenuItemOpenErrorArgs : EventArgs
    {
        public TreeMenuItemOpenErrorArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; }

        public bool Handled { get; set; }
    }

    internal class DataChangedEventArgs : EventArgs
    {
    }
}
