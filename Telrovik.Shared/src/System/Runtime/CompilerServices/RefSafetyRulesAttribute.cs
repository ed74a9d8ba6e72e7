using System;

#if NETFRAMEWORK
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// This attribute indicates the C# compiler that the declarations annotated with this attribute follow the ref safety rules.
    /// Its main usage is to indicate which version of the ref safety rules were used while compiling a source code file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int version)
        {
            this.Version = version;
        }
    }
}
#endif
