/*
 * Edits the full tag list in a minimal list editor. It loads the tags through the service client
 * and saves the whole edited set back in one call. The nested DialogOpener adds the editor to the
 * tree menu under "Rechnungseingang". That entry needs the Rechnung module and function 3330.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Business.Base;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Rechnung
{
    [RequiredModule(LicenseModule.Rechnung)]
    [HelpPage("Tags", null)]
    internal class TagListEditorViewModel : MinimalListEditorViewModel<TagDto>
    {
        protected override Task<IEnumerable<TagDto>> GetList()
            => Service.Instance.Client.GetTagsAsync();

        /// <summary>
        /// Tags keep no user-defined order, so moving items is turned off.
        /// </summary>
        public override bool CanReorderItems => false;

        protected override Task SaveList(IEnumerable<TagDto> sourceObjects)
            => Service.Instance.Client.SaveTagsAsync(sourceObjects);


        [TreeMenuItem("Tags", new[] { "Rechnungseingang" }, Order = 2, RequiredFunction = 3330)]
        [RequiredModule(LicenseModule.Rechnung)]
        public class DialogOpener : DialogOpener<TagListEditorViewModel>
        {
        }
    }
}
