// Stand-in for Fasterflect's extension methods: reading a property or field by name and finding a
// method by name, done with plain reflection.
using System;
using System.Linq;
using System.Reflection;

namespace Fasterflect
{
    public static class ReflectionExtensions
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The value of the instance property or field of that name; null when there is none.
        /// </summary>
        public static object TryGetValue(this object obj, string memberName)
        {
            var type = obj.GetType();
            var property = type.GetProperty(memberName, InstanceMembers);
            if (property != null && property.GetIndexParameters().Length == 0)
                return property.GetValue(obj);
            return type.GetField(memberName, InstanceMembers)?.GetValue(obj);
        }

        /// <summary>
        /// The value of the instance property of that name; throws when there is none.
        /// </summary>
        public static object GetPropertyValue(this object obj, string propertyName)
        {
            var property = obj.GetType().GetProperty(propertyName, InstanceMembers)
                ?? throw new MissingMemberException(obj.GetType().FullName, propertyName);
            return property.GetValue(obj);
        }

        /// <summary>
        /// The first method of that name matching the flags; null when there is none.
        /// </summary>
        public static MethodInfo Method(this Type type, string name, Flags bindingFlags)
        {
            return type.GetMethods(bindingFlags).FirstOrDefault(m => m.Name == name);
        }

        /// <summary>
        /// The instance properties of the type and its base types; a property hidden by one of the
        /// same name in a derived type is left out. With names given, only those.
        /// </summary>
        public static System.Collections.Generic.IList<PropertyInfo> Properties(this Type type, params string[] names)
        {
            var properties = new System.Collections.Generic.List<PropertyInfo>();
            for (var current = type; current != null; current = current.BaseType)
            {
                foreach (var property in current.GetProperties(InstanceMembers | BindingFlags.DeclaredOnly))
                {
                    if (properties.Any(p => p.Name == property.Name))
                        continue;
                    if (names.Length == 0 || names.Contains(property.Name))
                        properties.Add(property);
                }
            }
            return properties;
        }
    }
}
