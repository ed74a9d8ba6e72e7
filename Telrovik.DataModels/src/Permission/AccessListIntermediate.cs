using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// One person reached through a group entry of an access list. ReflectedGroup is the group
    /// (the listed one or one of its children) the person is a direct member of.
    /// </summary>
    public class AccessListIntermediate : Minimal
    {
        public int AccessListGroupId { get; set; }

        public virtual AccessListGroup AccessListGroup { get; set; }

        public int AccessControlListId { get; set; }

        public virtual AccessControlList AccessControlList { get; set; }

        public int GroupId { get; set; }

        public virtual Group Group { get; set; }

        public int PersonId { get; set; }

        public virtual Person Person { get; set; }

        public int ReflectedGroupId { get; set; }

        public virtual Group ReflectedGroup { get; set; }

        public ExtendedPermission ExtendedPermissions { get; set; }

        public bool CanWrite { get; set; }
    }
}
