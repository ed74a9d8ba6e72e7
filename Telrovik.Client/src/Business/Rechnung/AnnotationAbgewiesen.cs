/*
 * Turns rejection info into an annotation whose text gives the person, short date and comment.
 */
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Presentation.Editor;

namespace Telrovik.Client.Business.Rechnung;

internal class AnnotationAbgewiesen(RejectedInfo rejectInfo) : Annotation($"Abgewiesen von {rejectInfo.Person} am {rejectInfo.Datum:d}: {rejectInfo.Kommentar}")
{
}
