/*
 * Lists Kostenstellen in the tree menu under "Grundobjekte" at order 2, loading preview rows from
 * the service and deleting through it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;

namespace Telrovik.Client.Business.Base
{
    [TreeMenuItem("Kostenstellen", new[] { "Grundobjekte" }, Order = 2)]
    [HelpPage("Kostenstellen")]
    internal class KostenstelleListViewModel : BusinessBaseObjectList<KostenstellePreviewBaseDto, KostenstelleBaseDto, GeschäftsbereichDto, KostenstelleDto, KostenstelleEditorViewModel>
    {
        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            // ShowDeletedItems decides whether deleted entries are requested, and the token lets
            // the request be cancelled.
            return await Service.Instance.Client.GetKostenstellePreviewListAsync(ShowDeletedItems, cancellationToken);
        }

        // The service client is read on each access to Delete, and the int argument goes straight
        // to DeleteKostenstelle.
        protected override Action<int> Delete => Service.Instance.Client.DeleteKostenstelle;
    }
}
