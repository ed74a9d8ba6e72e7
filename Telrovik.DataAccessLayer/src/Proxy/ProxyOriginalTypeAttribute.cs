using System;

namespace Telrovik.DataAccessLayer.Proxy
{
    /// <summary>
    /// Contains the original type of a (proxy) type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class ProxyOriginalTypeAttribute : Attribute
    {
        /// <summary>
        /// Conatructor.
        /// </summary>
        /// <param name="originalType"></param>
        public ProxyOriginalTypeAttribute(Type originalType)
        {
            // Read back through GetCustomAttribute on the generated proxy type; plain classes do
            // not have this attribute.
            OriginalType = originalType;
        }

        /// <summary>
        /// The original type.
        /// </summary>
        public Type OriginalType { get; }
    }
}
