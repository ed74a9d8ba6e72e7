/*
 * Defines two concrete extended permissions and the logic that checks them against an
 * AccessListPerson. The extension methods test a set of permission types for any or all matches.
 * RequiredExtendedPermissionsAttribute stores a filtered type list with its requirement mode and
 * passes both to those methods in SatisfiedBy.
 */
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Permission
{
    [DisplayName("Vollzugriff")]
    [Description("Berechtigt alle Buchungen auf der Kostenart unabhängig von den anderen Grundobjekten")]
    public class Vollzugriff : ExtendedPermission
    {
    }

    [DisplayName("Erweiterter Zugriff")]
    [Description("Berechtigt alle Buchungen auf dem Grundobjekt für berechtigte Kostenarten")]
    public class ErweiterterZugriff : ExtendedPermission
    {
    }

    public static class ExtendedPermissionRequirement
    {
        /// <summary>
        /// Returns on the first satisfied type; an empty list yields false.
        /// </summary>
        public static bool Satisfies(this AccessListPerson aclPerson, params Type[] requiredExtendedPermissionTypes)
        {
            foreach(Type requiredType in requiredExtendedPermissionTypes)
                if (aclPerson.SatisfiesExtendedPermission(requiredType))
                    return true;
            return false;
        }

        /// <summary>
        /// Stops at the first unmet type; an empty list yields true, since nothing is required.
        /// </summary>
        public static bool SatisfiesAll(this AccessListPerson aclPerson, params Type[] requiredExtendedPermissionTypes)
        {
            foreach(Type requiredType in requiredExtendedPermissionTypes)
                if (!aclPerson.SatisfiesExtendedPermission(requiredType))
                    return false;
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class RequiredExtendedPermissionsAttribute : Attribute
    {
        /// <summary>
        /// Any accepts one matching permission, while All needs every listed one.
        /// </summary>
        public enum RequirementType : int
        {
            Any, All
        }

        private Type[] extendedPermissionTypes;

        public RequiredExtendedPermissionsAttribute(RequirementType requirement, params Type[] extendedPermissionTypes)
        {
            this.Requirement = requirement;
            // Uses the same filtering as ExtendedPermissionsAttribute, dropping abstract types,
            // non-ExtendedPermission types and repeats, so the stored array may end up empty.
            List<Type> extendedPermissionTypeList = new List<Type>();
            foreach(Type requiredType in extendedPermissionTypes)
                if (!requiredType.IsAbstract && typeof(ExtendedPermission).IsAssignableFrom(requiredType) && !extendedPermissionTypeList.Contains(requiredType))
                    extendedPermissionTypeList.Add(requiredType);
            this.extendedPermissionTypes = extendedPermissionTypeList.ToArray();
        }

        public RequirementType Requirement { get; }
        public IEnumerable<Type> ExtendedPermissionTypes { 
            get
            {
                return extendedPermissionTypes;
            }
        }

        /// <summary>
        /// Picks SatisfiesAll for All and Satisfies otherwise; with an empty filtered list, All
        /// passes every person and Any passes none.
        /// </summary>
        public bool SatisfiedBy(AccessListPerson aclPerson)
        {
            return Requirement == RequirementType.All
                ? ExtendedPermissionRequirement.SatisfiesAll(aclPerson, extendedPermissionTypes)
                : ExtendedPermissionRequirement.Satisfies(aclPerson, extendedPermissionTypes);
        }
    }
}
