// Client tests (010_telroVikClient): what an editor shows of a save the server refused. No WPF type
// is touched.
using System.Linq;
using System.ServiceModel;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Errors;
using Telrovik.Client.Presentation.Editor;
using Xunit;

namespace Telrovik.Tests.Client
{
    public class EditorJobsTests
    {
        private static FaultException<ValidationFault> ValidationFault(params string[] messages) =>
            new FaultException<ValidationFault>(new ValidationFault { Errors = messages.Select(m => new ValidationError("Name", m)).ToArray() }, "Ungültig");

        /// <summary>
        /// A validation fault shows its first error on its own and gathers the others in one
        /// annotation; a single error stands alone; any other fault shows its message.
        /// </summary>
        [Fact]
        public void SaveFaultsBecomeTheEditorsAnnotations()
        {
            var annotations = AnnotationFault.FromFault(ValidationFault("Name fehlt", "PN doppelt", "Gruppe fehlt")).ToArray();
            Assert.Equal(2, annotations.Length);
            Assert.Equal("Name fehlt", Assert.IsType<AnnotationError>(annotations[0]).Message);
            Assert.Equal(2, Assert.IsType<AnnotationAggregateError>(annotations[1]).NumberOfErrors);

            Assert.Equal("PN doppelt", Assert.IsType<AnnotationError>(AnnotationFault.FromFault(ValidationFault("PN doppelt")).Single()).Message);

            var other = AnnotationFault.FromFault(new FaultException("Die Person wird noch verwendet."));
            Assert.Equal("Die Person wird noch verwendet.", Assert.IsType<AnnotationFault>(other.Single()).Message);
        }
    }
}
