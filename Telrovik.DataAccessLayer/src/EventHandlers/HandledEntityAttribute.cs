/*
 * Repeatable class attribute that records an entity type and the type arguments used to close
 * generic types.
 */
using System;

namespace Telrovik.DataAccessLayer.EventHandlers
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class HandledEntityAttribute : Attribute
    {
        private readonly Type[] genericTypeArguments;

        public HandledEntityAttribute(Type entityType, params Type[] genericTypeArguments)
        {
            EntityType = entityType;
            this.genericTypeArguments = genericTypeArguments;
        }

        public Type EntityType { get; }

        public Type GetType(Type type) {
            // The test is on EntityType, not on type. If EntityType is generic, type is closed
            // with the stored arguments, so typeof(List<>) with {int} gives List<int>; otherwise
            // type is returned unchanged.
            return EntityType.IsGenericType ? type.MakeGenericType(genericTypeArguments) : type;
        }
    }
}
