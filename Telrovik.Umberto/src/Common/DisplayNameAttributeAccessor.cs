using System.ComponentModel;
using System.Reflection;

namespace Telrovik.Umberto.Common
{
    internal static class DisplayNameAttributeAccessor
    {
        /// <summary>
        /// The DisplayName attribute of the object's class, else the class name.
        /// </summary>
        public static string GetDisplayName(object obj)
        {
            return obj.GetType().GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? obj.GetType().Name;
        }
    }
}
