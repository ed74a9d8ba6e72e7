using System;

#if NETFRAMEWORK
namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Marks types that are embedded into this assembly for use by the compiler.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
#endif
