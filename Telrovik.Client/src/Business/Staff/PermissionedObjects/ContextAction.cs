/*
 * Context-menu action that opens the list of objects a group or person holds permissions on. It is
 * offered only when the base allows it and the current person has the permission-management
 * function. Execute builds a PermissionedObjectsViewModel and awaits OpenExisting. A
 * FaultException from either step is shown in an error dialog, and then the view model is
 * disposed. The two closing classes bind the action to the group and person types.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Business.Extensions;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.ObjectContextActions;
using Telrovik.Client.Presentation.WpfHelpers;
using static Telrovik.Shared.Functions;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Staff.PermissionedObjects
{
    [DisplayName("Berechtigte Objekte")]
    abstract class ContextAction<T, TPermission> : ObjectContextAction<T> where T : MinimalDto where TPermission : StaffPermissionDto, new()
    {
        protected ContextAction()
        {
            IconName = "PermissionIcon";
        }

        public override bool CanExecute => base.CanExecute && GlobalResources.CurrentPerson.SatisfiesFunction(PersonalverwaltungFunctions.BerechtigungenVerwalten);

        public override async void Execute(T obj)
        {
            PermissionedObjectsViewModel<TPermission> viewModel = null;
            try
            {
                viewModel = new PermissionedObjectsViewModel<TPermission>(obj);
                await viewModel.OpenExisting();
            }
            catch (FaultException e)
            {
                new TaskDialog
                {
                    Icon = TaskDialogStandardIcon.Error,
                    Caption = "Fehler beim Öffnen der berechtigten Objekte",
                    InstructionText = "Die berechtigten Objekte können nicht geöffnet werden",
                    Text = e.Message
                }.ShowDialog();
                // The null check covers a constructor that threw, which leaves viewModel
                // unassigned.
                viewModel?.Dispose();
            }
        }
    }
    
    class GroupPermissionedObjects : ContextAction<GroupListDto, GroupPermissionDto> { }
    class PersonPermissionedObjects : ContextAction<PersonListDto, PersonPermissionDto> { }
}
