/*
 * Edits all tags as one list in a minimal list editor, opened from the tree menu under Stammdaten
 * with required function 3. Tags are loaded sorted by name, reordering is switched off, and
 * SaveList sends the whole edited collection to the service.
 */
using System.Linq;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Business;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Client.Business.Base;

namespace Telrovik.Client.Business.Base
{
    [HelpPage("Tags")]
    internal class TagListEditorViewModel : MinimalListEditorViewModel<TagDto>
    {
        [TreeMenuItem("Tags", new []{ "Stammdaten" }, RequiredFunction = 3)]
        public class DialogOpener : DialogOpener<TagListEditorViewModel>
        { }

        protected override async Task<System.Collections.Generic.IEnumerable<TagDto>> GetList()
        {
            // Sorting happens on the client after the awaited load.
            return (await Service.Instance.Client.GetAllTagsAsync()).OrderBy(e => e.Name);
        }

        public override bool CanReorderItems => false;

        protected override Task SaveList(System.Collections.Generic.IEnumerable<TagDto> sourceObjects)
        {
            return Service.Instance.Client.SaveTagsAsync(sourceObjects);
        }
    }
}
