/*
 * Opens a ProjektListBaseDto by building a ProjektEditorViewModel from its Id only, so no other
 * list fields reach the editor.
 */
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Business.Base;
using Telrovik.BusinessObjects.Business.Projekt;

namespace Telrovik.Client.Presentation.ObjectActions
{
    class ProjektRevealer : ObjectRevealer<ProjektListBaseDto>
    {
        public override DocumentViewModel GetDocument(ProjektListBaseDto obj)
        {
            return new ProjektEditorViewModel(obj.Id);
        }
    }
}
