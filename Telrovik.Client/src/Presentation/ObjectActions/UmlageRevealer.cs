/*
 * Opens an UmlagePreviewDto through UmlageEditor.GetEditor, passing Art and Id, so the kind of
 * editor returned depends on Art.
 */
using Telrovik.BusinessObjects;
using Telrovik.Client.Business.Controlling.Umlagen;
using Telrovik.BusinessObjects.Controlling.Umlagen;

namespace Telrovik.Client.Presentation.ObjectActions
{
    class UmlageRevealer : ObjectRevealer<UmlagePreviewDto>
    {
        public override DocumentViewModel GetDocument(UmlagePreviewDto obj)
        {
            return UmlageEditor.GetEditor(obj.Art, obj.Id);
        }
    }
}
