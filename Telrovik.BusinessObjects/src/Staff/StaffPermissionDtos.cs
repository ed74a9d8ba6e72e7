/*
 * Data contracts for permissions on business base objects. A common base holds the object, where
 * the permission came from, an optional validity window and the extended permissions. It is
 * specialised once for a person and once for a group, each with its own access and origin enums.
 * The person and group enums are separate types with parallel members, so a value cannot pass from
 * one to the other without a cast.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Permissions;

namespace Telrovik.BusinessObjects.Staff
{
    /// <summary>
    /// A permission of a principal on a business base object, and how it came about.
    /// </summary>
    [Serializable]
    [DataContract]
    public class StaffPermissionDto
    {
        [DataMember]
        public BusinessBaseObjectListDto PermissionedObject { get; set; }
        [DataMember]
        public string PermissionedBy { get; set; }
        /// <summary>
        /// From and Until are nullable, so either end of the validity window may stay open.
        /// </summary>
        [DataMember]
        public DateTime? From { get; set; }
        [DataMember]
        public DateTime? Until { get; set; }
        [DataMember]
        public ExtendedPermission ExtendedPermissions { get; set; }
    }

    [Serializable]
    [DataContract]
    public class PersonPermissionDto : StaffPermissionDto
    {
        [DataMember]
        public PersonListDto Person { get; set; }
        [DataMember]
        public PermissionAccess AccessType { get; set; }
        [DataMember]
        public ACLPermissionType ACLPermissionType { get; set; }
        /// <summary>
        /// Only the person variant carries denied extended permissions, next to the granted ones in
        /// the base.
        /// </summary>
        [DataMember]
        public ExtendedPermission DeniedExtendedPermissions { get; set; }
        /// <summary>
        /// Nullable, so a person permission may carry no responsibility kind at all.
        /// </summary>
        [DataMember]
        public ResponsibleType? ResponsiblePermissionType { get; set; }
    }

    [Serializable]
    [DataContract]
    public class GroupPermissionDto : StaffPermissionDto
    {
        [DataMember]
        public GroupListDto Group { get; set; }
        [DataMember]
        public GroupPermissionAccess PermissionAccess { get; set; }
        [DataMember]
        public GroupACLPermissionType ACLPermissionType { get; set; }
    }

    [DataContract]
    public enum PermissionAccess
    {
        /// <summary>
        /// Lesen is 0, so a new permission defaults to read access; GroupPermissionAccess repeats
        /// the same members with the same values.
        /// </summary>
        [EnumMember]
        Lesen,
        [EnumMember]
        Schreiben,
    }

    [DataContract]
    public enum GroupPermissionAccess
    {
        [EnumMember]
        Lesen,
        [EnumMember]
        Schreiben,
    }

    /// <summary>
    /// Whether a permission was given to the person directly, through a group or by responsibility.
    /// </summary>
    [DataContract]
    public enum ACLPermissionType
    {
        /// <summary>
        /// Personal is 0 and is therefore the default origin.
        /// </summary>
        [EnumMember]
        Personal,
        [EnumMember]
        PersonalThroughGroup,
        [EnumMember]
        Responsible,
    }

    [DataContract]
    public enum GroupACLPermissionType
    {
        [EnumMember]
        Group,
        [EnumMember]
        GroupRepresentative,
    }

    [DataContract]
    public enum ResponsibleType
    {
        [EnumMember]
        Verantwortlicher,
        [EnumMember]
        Stellvertreter,
    }
}
