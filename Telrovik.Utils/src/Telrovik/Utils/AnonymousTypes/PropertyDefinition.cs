using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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

        public PropertyDefinition(string name, Type type, IEnumerable<CustomAttributeData> customAttributes)
            : this(name, type)
        {
            CustomAttributes = customAttributes?.ToArray() ?? new CustomAttributeData[0];
        }

        /// <summary>
        /// Attributes the property gets, copied from another member.
        /// </summary>
        public IReadOnlyList<CustomAttributeData> CustomAttributes { get; } = new CustomAttributeData[0];

        public string Name { get; }

        public Type Type { get; }
    }
}
