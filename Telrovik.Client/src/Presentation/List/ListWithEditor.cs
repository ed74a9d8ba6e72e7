/*
 * Base list view model whose open, create, duplicate and delete actions go through an editor. The
 * editor is created by reflection with an item id, 0 for a new item, and opened under a wait
 * cursor. Duplicating opens one editor per selected DTO and calls Duplicate on each. Deletion goes
 * to a delegate that subclasses supply.
 */
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation.List
{
    internal abstract class ListWithEditor<TPreviewDto, TFullDto, TEditor> : ListViewModel<TPreviewDto>
        where TPreviewDto : Dto
        where TFullDto : Dto
        where TEditor : EditorViewModel
    {
        protected abstract System.Action<int> Delete { get; }

        protected override void DeleteItem(int id)
        {
            Delete(id);
        }

        protected override async void OpenEditor()
        {
            if(SelectedItem != null)
                await OpenEditor(SelectedItem.Id); 
        }
        
        protected override async void OpenCreateEditor()
        {
            await OpenEditor(0);
        }

        protected async Task<TEditor> OpenEditor(int id)
        {
            using (new WaitCursor())
            {
                // TEditor needs a public constructor that takes a single int id; otherwise
                // Activator throws MissingMethodException.
                TEditor editor = (TEditor)System.Activator.CreateInstance(typeof(TEditor), id);
                await editor.Open();
                return editor;
            }
        }

        public override bool CanDuplicate()
        {
            return CanCreate(null);
        }

        public override async void Duplicate()
        {
            // Editors are opened one after another, each awaited before the next starts.
            foreach (TPreviewDto dto in SelectedDtos)
            {
                TEditor editor = await OpenEditor(dto.Id);
                editor.Duplicate();
            }
        }
    }
}
