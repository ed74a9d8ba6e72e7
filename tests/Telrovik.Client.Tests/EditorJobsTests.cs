// Client tests (Telrovik.Client): what an editor shows of a save the server refused. No WPF type
// is touched.
using System.Linq;
using System.ServiceModel;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Artikel;
using Telrovik.BusinessObjects.Controlling.Umlagen;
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

        /// <summary>
        /// The delete question of lists and editors: the article by the entity's gender, one or
        /// several selected, and whether an administrator can undo it (INotDeletable types).
        /// </summary>
        [Fact]
        public void DeleteQuestionFollowsTheEntity()
        {
            var artikel = DeleteExtensions.GetDialog<ArtikelDto>(selected: true);
            Assert.Equal("Möchten Sie den ausgewählten Artikel wirklich löschen?", artikel.InstructionText);
            Assert.Equal("Artikel löschen", artikel.Caption);
            Assert.Equal("Diese Aktion kann durch einen Administrator wieder rückgängig gemacht werden.", artikel.Text);

            var schlüssel = DeleteExtensions.GetDialog<VerteilungsschlüsselListDto>(selected: true, multiple: true);
            Assert.Equal("Möchten Sie die ausgewählten Verteilungsschlüssel wirklich löschen?", schlüssel.InstructionText);
            Assert.Equal("Diese Aktion kann nicht rückgängig gemacht werden.", schlüssel.Text);
        }
    }
}
