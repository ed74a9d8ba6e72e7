/*
 * Supplies the group list screen: the base list-with-editor class handles showing and editing
 * group rows, while this type adds only the service calls that load the previews and delete a
 * group by id, plus its icon.
 */
namespace Telrovik.Client.Business.Staff
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Telrovik.BusinessObjects.Common;
    using Telrovik.BusinessObjects.Staff;
    using Telrovik.Client.Presentation;
    using Telrovik.Client.Presentation.List;
    using Telrovik.Client.Presentation.Windows;
    using Telrovik.Client.ServiceClient;
    using Telrovik.Client.ToolWindows.TreeMenu;

    [TreeMenuItem("Gruppen", new[] { "Personalverwaltung" }, Order = 1, RequiredFunction = 12)]
    [HelpPage("Gruppen")]
    [CorrespondingView(typeof(GroupList))]
    internal sealed class GroupListViewModel : ListWithEditor<GroupPreviewDto, GroupDto, GroupEditorViewModel>
    {
        // Loads the group previews from the service; cancelling the token cancels the request.
        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
            => await Service.Instance.Client.GetGroupPreviewListAsync(cancellationToken);

        // Deletes by id through the service.
        protected override Action<int> Delete => Service.Instance.Client.DeleteGroup;

        // The icon is given as a string key, not as an image object.
        public override object Icon => "GroupGlobeIcon";
    }
}
