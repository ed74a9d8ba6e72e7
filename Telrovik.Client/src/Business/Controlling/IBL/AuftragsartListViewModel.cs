/*
 * Lists Auftragsarten under Finanzcontrolling/IBL in the tree menu. The list is shown only with
 * the IBL function and the Controlling licence module, and entries open in
 * AuftragsartEditorViewModel. It loads asynchronously and passes ShowDeletedItems and the
 * cancellation token to the service.
 */
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Telrovik.Client.Business.Controlling.IBL
{
    [TreeMenuItem("Auftragsarten", "Finanzcontrolling", "IBL", Order = 2, RequiredFunction = FunctionConstants.ControllingFunctions.IBL)]
    [RequiredModule(LicenseModule.Controlling)]
    [HelpPage("Auftragsarten")]
    class AuftragsartListViewModel : ListWithEditor<AuftragsartPreviewDto, AuftragsartDto, AuftragsartEditorViewModel>
    {
        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            return await Service.Instance.Client.GetAuftragsartListAsync(ShowDeletedItems, cancellationToken);
        }

        /// <summary>
        /// Deleting from the list uses the same service call as the editor's Delete.
        /// </summary>
        protected override Action<int> Delete => Service.Instance.Client.DeleteAuftragsart;
    }
}
