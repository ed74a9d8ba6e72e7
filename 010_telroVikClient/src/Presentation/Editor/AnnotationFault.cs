namespace Telrovik.Client.Presentation.Editor {
	/// <summary>
	/// An annotation for an editor when a fault occured.
	/// </summary>
	internal class AnnotationFault : Annotation {
		/// <summary>
		/// Carries only the message; its display is left to the base type.
		/// </summary>
		public AnnotationFault(string message) : base(message) { }
	}
}
