/*
 * Data contracts that carry access rights between service and client. An access list for one
 * business base object holds per-person and per-group entries, each with a principal id and two
 * ExtendedPermission bit masks, next to the persons and groups that could still be added.
 * PermissionedObjectsDto lists the cost objects and staff permissions for one principal, and
 * ObjectWithHistorizedPermissions pairs an object with its permission history. Every type is
 * marked for both data contract and runtime serialization, and only DataMember properties travel
 * over a data contract.
 */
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
        /// <summary>
        /// Persons and Groups are List rather than IEnumerable like the two properties below, so
        /// entries can be added or removed in place.
        /// </summary>
        [DataMember]
        public List<AccessListPersonDto> Persons { get; set; }
        [DataMember]
        public List<AccessListGroupDto> Groups { get; set; }
        /// <summary>
        /// Each available person carries its ActualGroupIds and each available group its
        /// AllParentIds, so membership and nesting can be read from the items themselves.
        /// </summary>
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
        /// <summary>
        /// Both masks use the ExtendedPermission flags: a value of 3 sets Vollzugriff (1) and
        /// ErweiterterZugriff (2) together, and None (0) sets neither.
        /// </summary>
        [DataMember]
        public ExtendedPermission ExtendedPermissions { get; set; }
        [DataMember]
        public ExtendedPermission DeniedExtendedPermissions { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AccessListPersonDto : AccessListPrincipalDto
    {
        [DataMember]
        public PersonListDto Principal { get; set; }
        /// <summary>
        /// Persons carry a PermissionAccess value, while group entries carry only the CanWrite
        /// switch.
        /// </summary>
        [DataMember]
        public PermissionAccess Permission { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AccessListGroupDto : AccessListPrincipalDto
    {
        [DataMember]
        public GroupListDto Principal { get; set; }
        [DataMember]
        public bool CanWrite { get; set; }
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
    /// Permissions beyond plain access.
    /// </summary>
    [DataContract]
    [Flags]
    public enum ExtendedPermission
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Vollzugriff = 1,
        [EnumMember]
        ErweiterterZugriff = 2,
    }

    /// <summary>
    /// The objects a principal has permissions on.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PermissionedObjectsDto
    {
        [DataMember]
        public Telrovik.BusinessObjects.Business.Kostenart.KostenartListDto[] Kostenarten { get; set; }
        [DataMember]
        public Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListDto[] Kostenstellen { get; set; }
        [DataMember]
        public Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListDto[] Kostenträger { get; set; }
        [DataMember]
        public Telrovik.BusinessObjects.Business.Projekt.ProjektListDto[] Projekte { get; set; }
        [DataMember]
        public IEnumerable<StaffPermissionDto> StaffPermissions { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ObjectWithHistorizedPermissions
    {
        [DataMember]
        public BusinessBaseObjectListDto PermissionedObject { get; set; }
        /// <summary>
        /// The element type is HistorizedPermissionBase, so any derived permission kind must be
        /// known to the data contract serializer to travel in this list.
        /// </summary>
        [DataMember]
        public IEnumerable<HistorizedPermissionBase> HistorizedPermissions { get; set; }
    }
}
