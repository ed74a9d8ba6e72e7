using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Permissions;

namespace Telrovik.BusinessObjects.Staff
{
    /// <summary>
    /// A permission of a principal on an object over a period; open ends are null.
    /// </summary>
    [Serializable]
    [DataContract]
    public class StaffPermissionDto
    {
        [DataMember]
        public DateTime? From { get; set; }
        [DataMember]
        public DateTime? Until { get; set; }
        [DataMember]
        public List<ExtendedPermission> ExtendedPermissions { get; set; }
    }

    [Serializable]
    [DataContract]
    public class PersonPermissionDto : StaffPermissionDto
    {
        [DataMember]
        public PersonListDto Person { get; set; }
    }

    [Serializable]
    [DataContract]
    public class GroupPermissionDto : StaffPermissionDto
    {
        [DataMember]
        public GroupListDto Group { get; set; }
    }
}
