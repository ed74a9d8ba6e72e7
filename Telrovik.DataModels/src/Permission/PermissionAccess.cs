using System;

namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// Access a person entry of an access list grants; Deny excludes the person even when a group grants access.
    /// </summary>
    [Flags]
    public enum PermissionAccess
    {
        Read = 0,
        Write = 1,
        Deny = 2,
        /// <summary>All permissions, e.g. of the person who set the object up.</summary>
        Master = 4 | Write,
        /// <summary>No entry of its own: the permission comes from the groups.</summary>
        Inherited = 8
    }
}
