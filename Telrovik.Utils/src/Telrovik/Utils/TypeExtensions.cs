using System;
using System.Reflection;

namespace Telrovik.Utils
{
    public static class TypeExtensions
    {
        /// <summary>
        /// The public instance property of the given name; throws if the type has none.
        /// </summary>
        public static PropertyInfo PI(this Type type, string name)
        {
            return type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new ArgumentException($"Der Typ {type.Name} hat keine Eigenschaft {name}.", nameof(name));
        }
    }
}
