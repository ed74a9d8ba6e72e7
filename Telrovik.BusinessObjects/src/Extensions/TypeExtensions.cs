using System;
using System.Linq;
using System.Reflection;

namespace Telrovik.BusinessObjects.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// The first attribute of the given type on the member (a type also through its base
        /// types), or null.
        /// </summary>
        public static T GetAttribute<T>(this MemberInfo member) where T : Attribute
        {
            return Attribute.GetCustomAttributes(member, typeof(T), true).OfType<T>().FirstOrDefault();
        }
    }
}
