/*
 * Attribute that tags a class, repeatably and inherited by subclasses, with a set of extended
 * permission types that is filtered when the attribute is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.DataModels.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class ExtendedPermissionsAttribute : Attribute
    {
        public ExtendedPermissionsAttribute(params Type[] permissions)
        {
            // Keeps only concrete ExtendedPermission subtypes, once each and in first-seen order;
            // for example, (Vollzugriff, string, Vollzugriff) leaves just Vollzugriff.
            var permissionList = new System.Collections.Generic.List<Type>();
            foreach (var permission in permissions)
                if (!permission.IsAbstract &&
                    typeof(DataModels.Permission.ExtendedPermission).IsAssignableFrom(permission) &&
                    !permissionList.Contains(permission))
                {
                    permissionList.Add(permission);
                }
            this.Permissions = permissionList;
        }

        public IEnumerable<Type> Permissions { get; }
    }
}
