/*
 * Lists financial positions under the Bilanz/GuV tree menu entry, with RequiredFunction 515 and a
 * help page. The generic BusinessBaseObjectList base takes the preview, base, level and full DTO
 * types plus FinanzpositionEditorViewModel, and this class only supplies the service calls for
 * loading and deleting.
 */
using Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition;
using Telrovik.Client.Business.Base;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Telrovik.Client.Business.BilanzGuV
{
    [TreeMenuItem("Finanzpositionen", new[] { "Bilanz/GuV" }, RequiredFunction = 515)]
    [HelpPage("Finanzpositionen")]
    class FinanzpositionListViewModel :
        BusinessBaseObjectList<FinanzpositionPreviewBaseDto, FinanzpositionBaseDto, FinanzpositionsebeneDto, FinanzpositionDto,
            FinanzpositionEditorViewModel>
    {
        protected override Action<int> Delete
        {
            // Returns the service method as a delegate, so nothing is deleted until the delegate
            // is invoked with an int.
            get { return Service.Instance.Client.DeleteFinanzposition; }
        }

        public override async Task<BusinessObjects.Common.ListDto> GetListDto(CancellationToken cancellationToken)
        {
            // ShowDeletedItems is passed on to the preview query, and the token lets the caller
            // cancel the pending request.
            return await Service.Instance.Client.GetFinanzpositionPreviewListAsync(ShowDeletedItems, cancellationToken);
        }
    }
}
