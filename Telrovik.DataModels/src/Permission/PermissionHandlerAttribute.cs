using System;

namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// Names the <see cref="IEntityPermissionHandler"/> that decides visibility and write access for the entity type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class PermissionHandlerAttribute : Attribute
    {
        public PermissionHandlerAttribute(Type handlerType)
        {
            HandlerType = handlerType;
        }

        public Type HandlerType { get; }
    }
}
