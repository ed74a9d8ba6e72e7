using System;

namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// Access everyone has to entities of the type when no other rule grants it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class DefaultPermissionAttribute : Attribute
    {
        public bool CanCreate { get; set; }

        public bool CanWrite { get; set; }
    }
}
