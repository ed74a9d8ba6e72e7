/*
 * Lists projects in the tree menu under Grundobjekte, using the generic business object list with
 * project preview, base, cluster, full DTO and editor types.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;

namespace Telrovik.Client.Business.Base
{
    [HelpPage("Projekte")]
    [TreeMenuItem("Projekte", new []{ "Grundobjekte" }, Order = 5)]
    internal class ProjektListViewModel
        : BusinessBaseObjectList<ProjektPreviewBaseDto, ProjektBaseDto, ClusterDto, ProjektDto, ProjektEditorViewModel>
    {
        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            // ShowDeletedItems is passed on, so the service decides whether deleted projects are
            // included.
            return await Service.Instance.Client.GetProjektPreviewListAsync(ShowDeletedItems, cancellationToken);
        }

        protected override Action<int> Delete => Service.Instance.Client.DeleteProjekt;
    }
}
