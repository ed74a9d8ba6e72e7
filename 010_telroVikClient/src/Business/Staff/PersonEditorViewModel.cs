using System;
using System.Collections;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Staff
{
    /// <summary>
    /// Editor for a person: master data, picture, groups, functions and the part-time blocks.
    /// </summary>
    [CorrespondingView(typeof(PersonEditor))]
    [HelpPage("Person_Stammdaten")]
    sealed class PersonEditorViewModel : EditorViewModel<PersonDto, PersonEditorDto>
    {
        public PersonEditorViewModel(int id) : base(id)
        {
            HasProperty(p => p.Bild).As<PersonImageItem>();
            HasProperty(p => p.Kategorie).WithItemsSource(() => EditorDto.Personalkategorien);
            HasProperty(p => p.Groups).WithItemsSource(() => EditorDto.Groups).OnEdit(ShowGroup);
            HasProperty(p => p.FunctionAllocations).As<FunctionTreeViewItem>();
            HasProperty(p => p.Teilzeitblöcke).As<TeilzeitblöckeItem>((sourceObject, property, display, _) =>
                new TeilzeitblöckeItem(sourceObject, property, display, EditorDto.Personalkategorien, EditorDto.Kostenstellen));
        }

        protected override Func<int, PersonEditorDto> Get => Service.Instance.Client.GetPerson;

        /// <summary>
        /// The clicked entry is expected to be a MinimalDto; any other type throws on the cast.
        /// </summary>
        private void ShowGroup(IList list, object obj)
        {
            OpenEditor(() => new GroupEditorViewModel(((MinimalDto)obj).Id));
        }

        protected override int SaveInternal() => Service.Instance.Client.SavePerson(SourceObject);

        protected override void Delete() => Service.Instance.Client.DeletePerson(SourceObject.Id);

        public override object Icon => "PersonIcon";
    }
}
