using System;

namespace Telrovik.DataModels.Historization
{
    /// <summary>
    /// Excludes a property from the history of an <see cref="IKeepsHistory"/> entity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NonTrackingAttribute : Attribute
    {
    }
}
