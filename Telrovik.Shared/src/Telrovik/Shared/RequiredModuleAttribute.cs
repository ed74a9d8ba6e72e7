/*
 * Marks a field, property, method or class with a license module, optionally with a default value;
 * the attribute may be repeated and is inherited.
 */
namespace Telrovik.Shared
{
    using System;

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequiredModuleAttribute : Attribute
    {
        public RequiredModuleAttribute(LicenseModule module)
        {
            this.Module = module;
        }

        /// <summary>
        /// HasDefaultValue tells a null default apart from having no default at all.
        /// </summary>
        public RequiredModuleAttribute(LicenseModule module, object defaultValue)
            : this(module)
        {
            this.HasDefaultValue = true;
            this.DefaultValue = defaultValue;
        }

        public LicenseModule Module { get; }

        public bool HasDefaultValue { get; }

        public object DefaultValue { get; }
    }
}
