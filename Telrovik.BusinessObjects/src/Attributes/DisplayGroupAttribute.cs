using System;

namespace Telrovik.BusinessObjects.Attributes
{
    /// <summary>
    /// Orders a property group (the GroupName of the Display attributes) in the editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class DisplayGroupAttribute : Attribute
    {
        public DisplayGroupAttribute(int order, string name)
        {
            Order = order;
            Name = name;
        }

        public int Order { get; }

        public string Name { get; }
    }
}
