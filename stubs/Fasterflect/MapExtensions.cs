// Stand-in for Fasterflect's object mapping: copying property values between objects by name,
// done with plain reflection.
using System.Linq;
using System.Reflection;

namespace Fasterflect
{
    public static class MapExtensions
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Copies the values of the source's properties into the target's properties of the same
        /// name and an assignable type; only the named ones when names are given.
        /// </summary>
        public static void MapProperties(this object source, object target, params string[] names)
        {
            foreach (var property in source.GetType().GetProperties(InstanceMembers).Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && (names.Length == 0 || names.Contains(p.Name))))
            {
                var targetProperty = target.GetType().GetProperty(property.Name, InstanceMembers);
                if (targetProperty != null && targetProperty.CanWrite && targetProperty.GetIndexParameters().Length == 0 && targetProperty.PropertyType.IsAssignableFrom(property.PropertyType))
                    targetProperty.SetValue(target, property.GetValue(source));
            }
        }
    }
}
