// Stand-in for DelegateDecompiler's ComputedAttribute: marks a property whose getter is to be
// decompiled into a query expression.
using System;

namespace DelegateDecompiler
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class ComputedAttribute : Attribute
    {
    }
}
