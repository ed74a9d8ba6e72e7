using System;

namespace Telrovik.DataModels.Attributes
{
    /// <summary>
    /// Sets whether deleting the principal end of this navigation deletes the dependent too;
    /// without it, relations to not deletable entities never cascade.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CascadeAttribute : Attribute
    {
        public CascadeAttribute(bool isCascading = true)
        {
            IsCascading = isCascading;
        }

        public bool IsCascading { get; }
    }
}
