using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Telrovik.BusinessObjects.Errors;

namespace Telrovik.Client.Presentation.Editor {
	/// <summary>
	/// An annotation for an editor when a fault occured.
	/// </summary>
	internal class AnnotationFault : Annotation {
		/// <summary>
		/// Carries only the message; its display is left to the base type.
		/// </summary>
		public AnnotationFault(string message) : base(message) { }

		/// <summary>
		/// The annotations of a save the server refused: the errors of a validation fault, the
		/// first on its own and the others in one <see cref="AnnotationAggregateError"/>; any other
		/// fault by its message.
		/// </summary>
		public static IEnumerable<Annotation> FromFault(FaultException fault) {
			var errors = (fault as FaultException<ValidationFault>)?.Detail?.Errors?.Select(e => new AnnotationError(e.Message)).ToList();
			if (errors == null || errors.Count == 0)
				return new Annotation[] { new AnnotationFault(fault.Message) };
			return errors.Count == 1 ? errors : new Annotation[] { errors[0], new AnnotationAggregateError(errors.Skip(1).ToList()) };
		}
	}
}
