using System;

namespace Telrovik.BusinessObjects.Permissions
{
    /// <summary>
    /// The extended permissions that may be granted on objects of the marked DTO type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ExtendedPermissionsAttribute : Attribute
    {
        public ExtendedPermissionsAttribute(ExtendedPermission extendedPermissions)
        {
            ExtendedPermissions = extendedPermissions;
        }

        public ExtendedPermission ExtendedPermissions { get; }
    }
}
