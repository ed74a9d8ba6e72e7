using System;
using System.ComponentModel.Composition;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// The effective access of one person to one access list from <see cref="Time"/> on.
    /// </summary>
    [Export(typeof(Minimal))]
    public class AccessListHistoryItem : Minimal
    {
        public int AccessControlListId { get; set; }

        public virtual AccessControlList AccessControlList { get; set; }

        public int PersonId { get; set; }

        public virtual Person Person { get; set; }

        public PermissionAccess Permission { get; set; }

        public ExtendedPermission ExtendedPermission { get; set; }

        public DateTime Time { get; set; }

        public int? CreatedById { get; set; }

        public virtual Person CreatedBy { get; set; }
    }
}
