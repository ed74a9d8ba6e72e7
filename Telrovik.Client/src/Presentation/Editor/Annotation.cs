namespace Telrovik.Client.Presentation.Editor
{
    using JetBrains.Annotations;

    /// <summary>
    ///     Describes a single annotation for a property.
    /// </summary>
    internal abstract class Annotation
    {
        /// <summary>
        /// Callers must pass a non-null message, as declared on Message.
        /// </summary>
        protected Annotation(string message)
        {
            Message = message;
        }

        /// <summary>
        ///     Message describing the annotation.
        /// </summary>
        [NotNull]
        public string Message { get; }

        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        /// <summary>
        ///     Identifier for distinction of annotations.
        /// </summary>
        [CanBeNull]
        public object Identifier { get; set; }
    }

    /// <summary>
    ///     Blocks creating elements.
    /// </summary>
    internal class AnnotationError : Annotation
    {
        public AnnotationError(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    ///     Displays information to a property.
    /// </summary>
    internal class AnnotationInfo : Annotation
    {
        public AnnotationInfo(string message)
            : base(message)
        {
        }
    }
}
