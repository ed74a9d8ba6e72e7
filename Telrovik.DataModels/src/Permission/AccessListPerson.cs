using System;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
    public class AccessListPerson : Minimal
    {
        public int AccessControlListId { get; set; }

        public virtual AccessControlList AccessControlList { get; set; }

        public int PrincipalId { get; set; }

        public virtual Person Principal { get; set; }

        public PermissionAccess Permission { get; set; }

        public ExtendedPermission ExtendedPermissions { get; set; }

        /// <summary>
        /// Extended rights withheld from this person even when one of the person's groups grants them.
        /// </summary>
        public ExtendedPermission DeniedExtendedPermissions { get; set; }

        /// <summary>
        /// Whether every flag of the given extended permission is granted to the person itself.
        /// </summary>
        public bool SatisfiesExtendedPermission(ExtendedPermission permission)
        {
            return (ExtendedPermissions & permission) == permission;
        }
    }
}
