using System.Collections.Generic;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
    public class AccessListGroup : Minimal
    {
        public int AccessControlListId { get; set; }

        public virtual AccessControlList AccessControlList { get; set; }

        public int PrincipalId { get; set; }

        public virtual Group Principal { get; set; }

        public bool CanWrite { get; set; }

        public ExtendedPermission ExtendedPermissions { get; set; }

        /// <summary>
        /// The members of the group and of its child groups, as maintained by the data access layer.
        /// </summary>
        public virtual ICollection<AccessListIntermediate> Intermediates { get; set; }
    }
}
