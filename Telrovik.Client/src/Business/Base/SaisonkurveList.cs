/*
 * Editable list of SaisonkurveDto objects, placed in the tree menu under Grundobjekte with the
 * largest possible Order value and required function 3. The overrides pass loading, deleting by id
 * and saving single objects straight to the service client, and the list shows the LineChart icon.
 */
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;

namespace Telrovik.Client.Business.Base
{
    [TreeMenuItem("Saisonkurven", new []{ "Grundobjekte" }, Order = int.MaxValue, RequiredFunction = 3)]
    [HelpPage("Saisonkurven")]
    internal class SaisonkurveList
        : EditableListViewModel<SaisonkurveDto>
    {
        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            return await Service.Instance.Client.GetSaisonkurveListAsync(cancellationToken);
        }

        protected override void DeleteItem(int id)
        {
            Service.Instance.Client.DeleteSaisonkurve(id);
        }

        protected override int InternalSave(SaisonkurveDto sourceObject)
        {
            // The service's int result is handed back to the base list unchanged.
            return Service.Instance.Client.SaveSaisonkurve(sourceObject);
        }

        public override object Icon => "LineChart";
    }
}
