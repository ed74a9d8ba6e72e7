using System;

namespace Telrovik.DataModels.Attributes
{
    /// <summary>
    /// Handlers of saved entities of this type also get the values before the change.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class NotifyOldValueAttribute : Attribute
    {
    }
}
