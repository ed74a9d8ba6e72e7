/*
 * Builds a blocked annotation that states the completion date, as a short date from
 * dto.ModifiedAt, with a status-OK icon.
 */
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Presentation.Editor;

namespace Telrovik.Client.Business.Rechnung
{
  class AnnotationCompleted : AnnotationBlocked
  {
    public AnnotationCompleted(RechnungDto dto) 
      : base($"Der Rechnungslauf wurde am {dto.ModifiedAt:d} abgeschlossen.", $"StatusOkIcon") {}
  }
}
