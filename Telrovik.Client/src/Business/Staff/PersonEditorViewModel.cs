using System;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Input;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Business.Extensions;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Staff
{
    /// <summary>
    /// Editor for a person: master data, picture, groups, functions and the part-time blocks, and
    /// the login (user name and password) the toolbar adds or changes.
    /// </summary>
    [CorrespondingView(typeof(PersonEditor))]
    [HelpPage("Person_Stammdaten")]
    sealed class PersonEditorViewModel : EditorViewModel<PersonDto, PersonEditorDto>
    {
        public PersonEditorViewModel(int id) : base(id)
        {
            HasProperty(p => p.Bild).As<PersonImageItem>();
            HasProperty(p => p.Kategorie).WithItemsSource(() => EditorDto.Personalkategorien);
            HasProperty(p => p.Groups).WithItemsSource(() => EditorDto.Groups).OnEdit(ShowGroup).As<GroupsItem>()
                .DisplayAs(new DisplayAttribute { Name = "Gruppen", GroupName = "Berechtigungen", Order = 1 });
            HasProperty(p => p.FunctionAllocations).As<FunctionTreeViewItem>()
                .DisplayAs(new DisplayAttribute { Name = "Funktionen", GroupName = "Berechtigungen", Order = 2 });
            HasProperty(p => p.Teilzeitblöcke).As<TeilzeitblöckeItem>((sourceObject, property, display, _) =>
                new TeilzeitblöckeItem(sourceObject, property, display, EditorDto.Personalkategorien, EditorDto.Kostenstellen));
            EditLoginCommand = new RelayCommand(_ => EditLogin(), _ => SourceObject?.IsWritable == true
                && GlobalResources.CurrentPerson?.SatisfiesFunction(Functions.PersonalverwaltungFunctions.AnmeldedatenVerwalten) == true);
        }

        protected override Func<int, PersonEditorDto> Get => Service.Instance.Client.GetPerson;

        /// <summary>
        /// The clicked entry is a group of the person (<see cref="GroupsItemViewModel"/>) or
        /// another MinimalDto; any other type throws on the cast.
        /// </summary>
        private void ShowGroup(IList list, object obj)
        {
            OpenEditor(() => new GroupEditorViewModel(obj is GroupsItemViewModel group ? group.Group.Id : ((MinimalDto)obj).Id));
        }

        /// <summary>
        /// "Benutzername und Passwort hinzufügen/ändern": the dialog edits the person's first
        /// login, or adds one; it is saved with the person. Needs the function Anmeldedaten
        /// verwalten, as the server's save does.
        /// </summary>
        public ICommand EditLoginCommand { get; }

        private void EditLogin()
        {
            var logins = (SourceObject.LoginInformations ?? Enumerable.Empty<LoginInformationDto>()).ToList();
            var dialog = new UsernamePassword(logins.FirstOrDefault());
            if (dialog.ShowDialog(this) != true)
                return;
            if (logins.Any())
                logins[0] = dialog.LoginInformation;
            else
                logins.Add(dialog.LoginInformation);
            SourceObject.LoginInformations = logins.ToArray();
            IsChanged = true;
        }

        /// <summary>
        /// A password typed in goes to the server in plain text only for the call and is wiped
        /// afterwards.
        /// </summary>
        protected override int SaveInternal()
        {
            var logins = SourceObject.LoginInformations?.ToArray() ?? new LoginInformationDto[0];
            foreach (var login in logins)
                login.ExposePassword();
            try
            {
                return Service.Instance.Client.SavePerson(SourceObject);
            }
            finally
            {
                foreach (var login in logins)
                    login.ForgetPassword();
            }
        }

        protected override void Delete() => Service.Instance.Client.DeletePerson(SourceObject.Id);

        public override object Icon => "PersonIcon";
    }
}
