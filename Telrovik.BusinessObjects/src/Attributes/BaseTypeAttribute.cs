using System;

namespace Telrovik.BusinessObjects.Attributes
{
    /// <summary>
    /// Names the full DTO type that a list or preview DTO stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class BaseTypeAttribute : Attribute
    {
        public BaseTypeAttribute(Type baseType)
        {
            BaseType = baseType;
        }

        public Type BaseType { get; }
    }
}
