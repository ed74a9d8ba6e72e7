using System;

namespace Telrovik.DataModels.Base
{
    /// <summary>
    /// Names the <see cref="IEntityEventHandler"/> called when an entity of this type is saved or deleted.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class EntityEventHandlerAttribute : Attribute
    {
        public EntityEventHandlerAttribute(Type handlerType)
        {
            HandlerType = handlerType;
        }

        public Type HandlerType { get; }
    }
}
