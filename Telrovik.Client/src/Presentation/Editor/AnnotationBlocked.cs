/*
 * An annotation that also names an icon resource, falling back to a default name when the given
 * one is null or empty.
 */
namespace Telrovik.Client.Presentation.Editor
{
    using JetBrains.Annotations;

    internal class AnnotationBlocked : Annotation
    {
        public AnnotationBlocked(string message)
            : this(message, null)
        {
        }

        /// <summary>
        /// Only derived types can choose the icon; the public constructor passes null and so always
        /// gets the default.
        /// </summary>
        protected AnnotationBlocked(string message, string iconResourceName)
            : base(message)
        {
            Icon = string.IsNullOrEmpty(iconResourceName) ? "AnnotationSecurityDenied" : iconResourceName;
        }

        public string Icon { get; }
    }
}
