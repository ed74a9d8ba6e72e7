using System;

namespace Telrovik.Utils.AnonymousTypes
{
    /// <summary>
    /// Name and type of a property of a type built by <see cref="AnonymousTypeUtils"/>.
    /// </summary>
    public class PropertyDefinition
    {
        public PropertyDefinition(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public Type Type { get; }
    }
}
