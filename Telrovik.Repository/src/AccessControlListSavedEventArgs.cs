namespace Telrovik.Repository
{
    using System;
    using DataModels.Permission;

    /// <summary>
    /// Event args for a saved <see cref="AccessControlList"/>.
    /// </summary>
    public class AccessControlListSavedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlListSavedEventArgs"/> class.
        /// </summary>
        /// <param name="accessControlList">The <see cref="AccessControlList"/> that is saved.</param>
        /// <param name="type">The entity type to which the <see cref="AccessControlList"/> is attached.</param>
        /// <param name="entityId">The ID of the entity to which the <see cref="AccessControlList"/> is attached.</param>
        public AccessControlListSavedEventArgs(AccessControlList accessControlList, Type type, int entityId)
        {
            // The list and the type are required; EntityId is accepted without checking, so a
            // caller may pass 0 for an entity that has no id yet.
            AccessControlList = accessControlList ?? throw new ArgumentNullException(nameof(accessControlList));
            Type = type ?? throw new ArgumentNullException(nameof(type));
            EntityId = entityId;
        }

        /// <summary>
        /// Gets the access control list.
        /// </summary>
        public AccessControlList AccessControlList { get; }

        /// <summary>
        /// Gets the type to which this <see cref="AccessControlList"/> belongs.
        /// </summary>
        public Type Type { get; }

        /// <summary>
        /// Gets the entity identifier to to which this <see cref="AccessControlList"/> belongs.
        /// </summary>
        public int EntityId { get; }
    }
}
