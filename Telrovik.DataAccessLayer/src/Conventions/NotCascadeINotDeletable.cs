/*
 * Turns off cascade delete on required-to-many associations when an end's entity implements
 * INotDeletable, or when a CascadeAttribute on a navigation property asks for no cascading. The
 * static constructor binds internal Entity Framework helpers to delegates once through reflection.
 * Apply uses them for each association to skip self-referencing and explicitly configured
 * relationships, orders the two ends, and may set the source end's DeleteBehavior to None.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.Entity.Infrastructure;
using System;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Attributes;
using Telrovik.Utils;

namespace Telrovik.DataAccessLayer.Conventions
{
    /// <summary>
    /// All state is static and read-only, so instances carry nothing between Apply calls.
    /// </summary>
    class NotCascadeINotDeletable : IConceptualModelConvention<AssociationType>
    {
        /// <summary>
        /// Each delegate invokes an internal static extension method with a null target and the
        /// association as its only argument.
        /// </summary>
        static readonly Func<AssociationType, bool> IsSelfReferencing;
        static readonly Func<AssociationType, bool> IsRequiredToMany;
        static readonly Func<AssociationType, bool> IsManyToRequired;
        static readonly Func<AssociationType, object> GetConfiguration;

        /// <summary>
        /// Returns the nullable DeleteAction of a navigation configuration object; null means no
        /// delete action was set.
        /// </summary>
        static readonly Func<object, OperationAction?> NavigationPropertyConfigurationGetDeleteAction;

        static NotCascadeINotDeletable()
        {
            // This convention uses inaccessible members of Entity Framework, so they are reached using Reflection.
            Type associationTypeExtensions = typeof(AssociationType).Assembly.GetType("System.Data.Entity.ModelConfiguration.Edm.AssociationTypeExtensions");
            // If a type lookup returns null, the static constructor throws, so first use of this
            // class fails with TypeInitializationException.
            Type navigationPropertyType = typeof(AssociationType).Assembly.GetType("System.Data.Entity.ModelConfiguration.Configuration.Properties.Navigation.NavigationPropertyConfiguration");

            MethodInfo isSelfRefencingMethod = associationTypeExtensions.GetMethod("IsSelfReferencing", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            IsSelfReferencing = (associationType) => (bool)isSelfRefencingMethod.Invoke(null, new object[] { associationType });

            MethodInfo isRequiredToManyMethod = associationTypeExtensions.GetMethod("IsRequiredToMany", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            IsRequiredToMany = (associationType) => (bool)isRequiredToManyMethod.Invoke(null, new object[] { associationType });

            MethodInfo isManyToRequiredMethod = associationTypeExtensions.GetMethod("IsManyToRequired", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            IsManyToRequired = (associationType) => (bool)isManyToRequiredMethod.Invoke(null, new object[] { associationType });

            MethodInfo getConfigurationMethod = associationTypeExtensions.GetMethod("GetConfiguration", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            GetConfiguration = (associationType) => getConfigurationMethod.Invoke(null, new object[] { associationType });

            PropertyInfo deleteActionProperty = navigationPropertyType.GetProperty("DeleteAction", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            NavigationPropertyConfigurationGetDeleteAction = (navProperty) => (OperationAction?)deleteActionProperty.GetValue(navProperty);
        }

        public void Apply(AssociationType item, DbModel model)
        {
            // don't change self-referencing relationships
            if (IsSelfReferencing(item))
                return;

            // don't overide the delete behavior already configured
            object configuration = GetConfiguration(item);
            // The && short-circuits, so a null configuration never reaches the reflected getter.
            if (configuration != null && NavigationPropertyConfigurationGetDeleteAction(configuration).HasValue)
                return;

            // get both ends to the relationship
            AssociationEndMember sourceEnd = null;
            AssociationEndMember targetEnd = null;
            if (IsRequiredToMany(item))
            {
                sourceEnd = GetSourceEnd(item);
                targetEnd = GetTargetEnd(item);
            }
            else if (IsManyToRequired(item))
            {
                // Ends are swapped compared with the required-to-many branch, so sourceEnd has the
                // same role in both cases.
                sourceEnd = GetTargetEnd(item);
                targetEnd = GetSourceEnd(item);
            }

            // Reached for associations that are neither required-to-many nor many-to-required, and
            // when KeyMembers lacks two association ends.
            if (sourceEnd == null || targetEnd == null)
                return;

            // if either end is implementing INotDeletable and the code wasn't wanting any cascade
            // behaviour then don't cascade
            bool isNotDeletable = IsImplementingINotDeletable(sourceEnd) || IsImplementingINotDeletable(targetEnd);

            // The lazy sequence is enumerated by both All and Any below, so the metadata lookup
            // runs once for each.
            var customAttributesForEdmMembers = GetCascadeAttribute(sourceEnd, targetEnd);

            // && binds tighter than ||. Cascade is off when an end is INotDeletable and no found
            // attribute is cascading (All is true on an empty sequence), or when any found
            // attribute is non-cascading. Example: an INotDeletable end plus one attribute with
            // IsCascading true leaves the default, while no INotDeletable and one attribute with
            // IsCascading false gives None.
            if (isNotDeletable &&
                customAttributesForEdmMembers.All(c => !c.IsCascading) ||
                customAttributesForEdmMembers.Any(c => !c.IsCascading))
            {
                // set the cascade behaviour to a not Cascade relationship
                sourceEnd.DeleteBehavior = OperationAction.None;
            }
        }

        /// <summary>
        /// A missing entry or a member that is not an AssociationEndMember yields null, which makes
        /// Apply return without changes.
        /// </summary>
        static AssociationEndMember GetSourceEnd(AssociationType item)
        {
            return item.KeyMembers.FirstOrDefault() as AssociationEndMember;
        }

        static AssociationEndMember GetTargetEnd(AssociationType item)
        {
            return item.KeyMembers.ElementAtOrDefault(1) as AssociationEndMember;
        }

        static IEnumerable<CascadeAttribute> GetCascadeAttribute(params EdmMember[] edmMembers)
        {
            // find the cascade attribute associated to the property
            foreach (var edmMember in edmMembers)
            {
                // An end without ClrPropertyInfo metadata or without a CascadeAttribute
                // contributes nothing, so there is at most one attribute per end.
                if (edmMember.MetadataProperties.FirstOrDefault(m => m.Name == "ClrPropertyInfo")?
                        .Value is PropertyInfo propertyInfo && propertyInfo.GetCustomAttribute<CascadeAttribute>() is CascadeAttribute cascadeAttr)
                    yield return cascadeAttr;
            }

        }

        /// <summary>
        /// Passes the navigation property's declared type to AssemblyUtils.Implements; an end
        /// lacking ClrPropertyInfo metadata counts as not INotDeletable.
        /// </summary>
        static bool IsImplementingINotDeletable(EdmMember edmMember)
        {
            // find reference to real entity type via the property

            if (edmMember.MetadataProperties.FirstOrDefault(m => m.Name == "ClrPropertyInfo")?
                        .Value is PropertyInfo propertyInfo)

                // check whether the entity implements INotDeletable
                return AssemblyUtils.Implements<INotDeletable>(propertyInfo.PropertyType);

            return false;
        }

    }
}
