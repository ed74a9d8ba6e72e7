using System;
using Telrovik.DataModels.Permission;

namespace Telrovik.DataAccessLayer.EventHandlers.AccessControlList
{
    /// <summary>
    /// This event provider triggers events powered by changes causing by ACL.
    /// </summary>
    public static class AccessListEventProvider
    {
        /// <summary>
        /// This event provides an argument of the group or person who's permissions have changed.
        /// </summary>
        public static event EventHandler<AccessListPermissionsChangedEventArgs> PermissionsChanged;

        /// <summary>
        /// Raised with a null sender; with no subscribers nothing happens. Handlers run
        /// synchronously on the saving thread.
        /// </summary>
        internal static void OnPermissionsChanged(IPrincipal source, bool permissionChanged) =>
            PermissionsChanged?.Invoke(null, new AccessListPermissionsChangedEventArgs(source, permissionChanged));

    }

    /// <inheritdoc />
    public class AccessListPermissionsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The permissionsChanged flag separates a change of the permissions themselves from a
        /// membership-only change.
        /// </summary>
        internal AccessListPermissionsChangedEventArgs(IPrincipal source, bool permissionsChanged)
        {
            Source = source;
            PermissionsChanged = permissionsChanged;
        }
        /// <summary>
        /// The source entity that's permissions have changed.
        /// </summary>
        public IPrincipal Source { get; }

        /// <summary><c>true</c> if the permissions themselves changed, <c>false</c> if it&#39;s only about the membership changed.</summary>
        public bool PermissionsChanged { get; }
    }
}
