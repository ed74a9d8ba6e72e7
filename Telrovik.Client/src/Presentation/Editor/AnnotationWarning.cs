namespace Telrovik.Client.Presentation.Editor {
	/// <summary>
	/// An annotation for an editor showing a warning.
	/// </summary>
	internal class AnnotationWarning : Annotation {
		/// <summary>
		/// Carries only the message; its display is left to the base type.
		/// </summary>
		public AnnotationWarning(string message) : base(message) { }
	}
}
