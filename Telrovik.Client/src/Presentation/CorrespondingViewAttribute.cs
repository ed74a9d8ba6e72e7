using System;

namespace Telrovik.Client.Presentation
{
    /// <summary>
    /// Tag indicating that a type has another type as its respective UI view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    internal sealed class CorrespondingViewAttribute : Attribute
    {
        /// <summary>
        /// Initializes an instance of the <see cref="CorrespondingViewAttribute"/> class.
        /// </summary>
        /// <param name="viewType">View the controller has.</param>
        public CorrespondingViewAttribute(Type viewType)
        {
            // The type is stored as given, without validation. Inherited = true makes subclasses
            // of a tagged controller report the same view.
            this.ViewType = viewType;
        }

        /// <summary> Gets the view type this controller has. </summary>
        public Type ViewType { get; }
    }
}
