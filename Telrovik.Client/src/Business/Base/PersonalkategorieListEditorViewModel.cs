/*
 * Edits personnel categories as one list. GetList fetches all categories and SaveList sends a
 * whole collection back, both asynchronously through the service client, while the base editor
 * drives both. The nested DialogOpener puts the editor into the tree menu under
 * Personalverwaltung, with order 2 and required function 12.
 */
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Client.Business.Base;

namespace Telrovik.Client.Business.Base
{
    [HelpPage("Personalkategorie")]
    internal class PersonalkategorieListEditorViewModel : MinimalListEditorViewModel<PersonalkategorieDto>
    {
        [TreeMenuItem("Personalkategorien", new []{ "Personalverwaltung" },Order = 2, RequiredFunction = 12)]
        public class DialogOpener : DialogOpener<PersonalkategorieListEditorViewModel>
        { }

        protected override Task<System.Collections.Generic.IEnumerable<PersonalkategorieDto>> GetList()
        {
            return Service.Instance.Client.GetPersonalkategoriesAsync();
        }

        protected override Task SaveList(System.Collections.Generic.IEnumerable<PersonalkategorieDto> sourceObjects)
        {
            return Service.Instance.Client.SavePersonalkategoriesAsync(sourceObjects);
        }
    }
}
