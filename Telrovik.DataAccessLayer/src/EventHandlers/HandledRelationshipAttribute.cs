/*
 * Repeatable class attribute that names a relationship by a navigation property, resolved once
 * when the attribute is built.
 */
using System;
using System.Reflection;

namespace Telrovik.DataAccessLayer.EventHandlers {
    /// <summary>
    /// Describes an event handler for a relationship.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class HandledRelationshipAttribute : Attribute {
        public HandledRelationshipAttribute(PropertyInfo property) {
            Property = property;
        }

        public HandledRelationshipAttribute(Type type, string propertyName) {
            // A missing name throws here, while reflection instantiates the attribute, instead of
            // leaving Property null.
            Property = type.GetProperty(propertyName);
            if (Property == null) {
                throw new ArgumentException("Property '" + propertyName + "' not found in '" + type.FullName + "'", nameof(propertyName));
            }
        }

        /// <summary>
        /// The property (navigation property) used for the association
        /// </summary>
        public PropertyInfo Property { get; }

        /// <summary>
        /// ReflectedType is the type the property was looked up on. For the string constructor that
        /// is its type argument, even when the property is inherited.
        /// </summary>
        public Type EntityType => Property?.ReflectedType;

        public IRelationshipEventHandler GetInstance() {
            return (IRelationshipEventHandler)Activator.CreateInstance(EntityType);
        }
    }
}
