using System;

namespace Telrovik.BusinessObjects.Attributes
{
    /// <summary>
    /// Marks a property as part of the object's display text; the number gives its position.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class DisplayPartAttribute : Attribute
    {
        public DisplayPartAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }
}
