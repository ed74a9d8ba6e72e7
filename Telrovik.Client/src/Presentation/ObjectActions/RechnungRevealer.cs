/*
 * Opens a RechnungDto as a RechnungEditorViewModel built from its Id, and no other field of the
 * DTO is passed on.
 */
using Telrovik.BusinessObjects;
using Telrovik.Client.Business.Rechnung;
using Telrovik.BusinessObjects.Rechnung;

namespace Telrovik.Client.Presentation.ObjectActions
{
    class RechnungRevealer : ObjectRevealer<RechnungDto>
    {
        public override DocumentViewModel GetDocument(RechnungDto obj)
        {
            return new RechnungEditorViewModel(obj.Id);
        }
    }
}
