/*
 * Edits one group through the generic editor base. Get loads the editor DTO for the id from the
 * service client. The constructor sets how the children, persons and function allocations are
 * offered and displayed. SaveInternal and Delete send the group back to the same client.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Staff
{
    [CorrespondingView(typeof(GroupEditor))]
    [HelpPage("Gruppe_Stammdaten")]
    sealed class GroupEditorViewModel : EditorViewModel<GroupDto, GroupEditorDto>
    {
        public GroupEditorViewModel(int id) : base(id)
        {
            // Candidate children leave out the group being edited, so it cannot be picked as its
            // own child. The lambda reads EditorDto only when the list is asked for, not in the
            // constructor.
            HasProperty(g => g.Children)
                .WithItemsSource(() =>
                    EditorDto.AllGroups.Where(g => g.Id != id)).OnEdit(ShowGroup);

            HasProperty(g => g.Persons).WithItemsSource(() => EditorDto.AllPersons).OnEdit(ShowPerson);

            HasProperty(p => p.FunctionAllocations).As<FunctionTreeViewItem>();
            HasProperty(p => p.FunctionAllocations).DisplayAs(new DisplayAttribute { Name = "Funktionen" });
        }

        protected override Func<int, GroupEditorDto> Get => Service.Instance.Client.GetGroup;

        private void ShowGroup(IList list, object obj)
        {
            // The item is cast to MinimalDto, so every item reaching this callback must derive
            // from it.
            OpenEditor(() => new GroupEditorViewModel(((MinimalDto)obj).Id));
        }

        private void ShowPerson(IList list, object obj)
        {
            OpenEditor(() => new PersonEditorViewModel(((MinimalDto)obj).Id));
        }

        protected override int SaveInternal() => Service.Instance.Client.SaveGroup(SourceObject);

        protected override void Delete() => Service.Instance.Client.DeleteGroup(SourceObject.Id);

        public override object Icon => "GroupIcon";
    }
}
