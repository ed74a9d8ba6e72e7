using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Permissions
{
    /// <summary>
    /// The persons and groups that may work with one business base object.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AccessControlListDto : MinimalDto
    {
        [DataMember]
        public List<AccessListPersonDto> Persons { get; set; }
        [DataMember]
        public List<AccessListGroupDto> Groups { get; set; }
        [DataMember]
        public IEnumerable<PersonPermissionListDto> AvailablePersons { get; set; }
        [DataMember]
        public IEnumerable<GroupPermissionListDto> AvailableGroups { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AccessListPrincipalDto : MinimalDto
    {
        [DataMember]
        public int PrincipalId { get; set; }
        [DataMember]
        public List<ExtendedPermission> ExtendedPermissions { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AccessListPersonDto : AccessListPrincipalDto
    {
    }

    [Serializable]
    [DataContract]
    public class AccessListGroupDto : AccessListPrincipalDto
    {
    }

    [Serializable]
    [DataContract]
    public class PersonPermissionListDto : PersonListDto
    {
        [DataMember]
        public IEnumerable<int> ActualGroupIds { get; set; }
    }

    [Serializable]
    [DataContract]
    public class GroupPermissionListDto : GroupListDto
    {
        [DataMember]
        public IEnumerable<int> AllParentIds { get; set; }
    }

    /// <summary>
    /// A permission beyond plain access, named by its type (Vollzugriff, ErweiterterZugriff).
    /// </summary>
    [Serializable]
    [DataContract]
    public class ExtendedPermission : MinimalDto
    {
        [DataMember]
        public string Type { get; set; }
    }

    /// <summary>
    /// The objects a principal has permissions on.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PermissionedObjectsDto
    {
        [DataMember]
        public IEnumerable<ObjectWithHistorizedPermissions> Objects { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ObjectWithHistorizedPermissions
    {
        [DataMember]
        public BusinessBaseObjectListDto Object { get; set; }
        [DataMember]
        public IEnumerable<StaffPermissionDto> Permissions { get; set; }
    }
}
