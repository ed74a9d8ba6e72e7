/*
 * Wraps one permission DTO for editing. It builds one item per extended permission the object type
 * offers, exposes write access as a checkbox, and raises IsChangedEvent whenever the access or any
 * extended item changes. Changes go straight into the DTO, and only direct permissions accept
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Staff.PermissionedObjects
{
    /// <summary>
    /// One permission of a person or group on an object: read or write access and the extended
    /// permissions the object type offers. Only direct permissions can be changed; those through a
    /// group or a responsibility are shown read-only.
    /// </summary>
    class PermissionViewModel : ViewModel
    {
        public PermissionViewModel(StaffPermissionDto permission, ExtendedPermission availableExtendedPermissions)
        {
            Permission = permission ?? throw new ArgumentNullException(nameof(permission));
            // Every ExtendedPermission value except None whose bits are all set in
            // availableExtendedPermissions gets an item; each item receives IsEditable as it
            // stands at this moment.
            ExtendedPermissionItems = Enum.GetValues(typeof(ExtendedPermission)).Cast<ExtendedPermission>()
                .Where(e => e != ExtendedPermission.None && availableExtendedPermissions.HasFlag(e))
                .Select(e => new PermissionedObjectsExtendedPermissionItem(e, permission, IsEditable))
                .ToArray();
            foreach (var item in ExtendedPermissionItems)
            {
                // Any property change of an item counts as an edit of this permission.
                item.PropertyChanged += (_, _) => IsChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public override bool HasErrors => false;

        public StaffPermissionDto Permission { get; }

        public IEnumerable<PermissionedObjectsExtendedPermissionItem> ExtendedPermissionItems { get; }

        /// <summary>
        /// A direct permission is Personal for a person and Group for a group; any other DTO type
        /// is read-only.
        /// </summary>
        public bool IsEditable => Permission switch
        {
            PersonPermissionDto p => p.ACLPermissionType == ACLPermissionType.Personal,
            GroupPermissionDto g => g.ACLPermissionType == GroupACLPermissionType.Group,
            _ => false,
        };

        public bool CanWrite
        {
            get => Permission switch
            {
                PersonPermissionDto p => p.AccessType == PermissionAccess.Schreiben,
                GroupPermissionDto g => g.PermissionAccess == GroupPermissionAccess.Schreiben,
                _ => false,
            };
            set
            {
                // Read-only permissions and unchanged values are ignored, so no event is raised
                // for them.
                if (CanWrite == value || !IsEditable)
                    return;
                // true maps to Schreiben and false to Lesen, written into the DTO itself.
                if (Permission is PersonPermissionDto p)
                    p.AccessType = value ? PermissionAccess.Schreiben : PermissionAccess.Lesen;
                else if (Permission is GroupPermissionDto g)
                    g.PermissionAccess = value ? GroupPermissionAccess.Schreiben : GroupPermissionAccess.Lesen;
                OnPropertyChanged(nameof(CanWrite));
                IsChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsChangedEvent;
    }
}
