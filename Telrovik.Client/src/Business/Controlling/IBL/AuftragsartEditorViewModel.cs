/*
 * Edits one Auftragsart. It loads the record through the service client and binds Kostenstelle and
 * Kostenart to choice lists taken from the loaded editor DTO. Leistungsarten and Anweisungsarten
 * are shown as reorderable collections sorted by Order. Adding or editing an entry opens a modal
 * dialog on a separate DTO, and the collection changes only when that dialog returns true, so
 * cancelling leaves it as it was. Saving sends SourceObject, and deleting sends its Id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Controlling.IBL
{
    [HelpPage("Auftragsarten")]
    [CorrespondingView(typeof(AuftragsartEditor))]
    internal class AuftragsartEditorViewModel : EditorViewModel<AuftragsartDto, AuftragsartEditorDto>
    {
        public AuftragsartEditorViewModel(int id) : base(id)
        {
            // The items source is a lambda, so EditorDto is read when the list is requested rather
            // than when the constructor runs.
            HasProperty(p => p.Kostenstelle)
                .WithItemsSource(() => EditorDto.Kostenstellen);
            HasProperty(p => p.Kostenart)
                .WithItemsSource(() => EditorDto.Kostenarten);
            // Both collections are sorted in ascending order by the entries' Order property, and
            // the user can reorder them.
            HasProperty(p => p.Leistungsarten)
                .As<LeistungsartenCollectionItem>()
                .AsCollection()
                .OnEdit(EditLeistungsart)
                .WithAddCommand(new UICommand("Hinzufügen", AddLeistungsart))
                .AllowItemReordering()
                .WithSortDescription(new SortDescription("Order", ListSortDirection.Ascending));
            HasProperty(p => p.Anweisungsarten)
                .As<AnweisungsartenCollectionItem>()
                .AsCollection()
                .OnEdit(EditAnweisungsart)
                .WithAddCommand(new UICommand("Hinzufügen", AddAnweisungsart))
                .AllowItemReordering()
                .WithSortDescription(new SortDescription("Order", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Supplies the loader as a delegate from id to editor DTO instead of calling it directly.
        /// </summary>
        protected override Func<int, AuftragsartEditorDto> Get => Service.Instance.Client.GetAuftragsart;

        protected override int SaveInternal()
        {
            return Service.Instance.Client.SaveAuftragsart(SourceObject);
        }

        protected override void Delete()
        {
            Service.Instance.Client.DeleteAuftragsart(SourceObject.Id);
        }

        /// <summary>
        /// The add command's parameter is cast to IList, so the command must be invoked with the
        /// bound collection as its argument.
        /// </summary>
        private void AddLeistungsart(object obj)
        {
            var leistungsart = new LeistungsartDto();
            var dialog = GetLeistungsartEditorDialogViewModel(leistungsart);
            if (dialog.ShowDialog(this) == true)
                ((IList) obj).Add(leistungsart);
        }

        private void EditLeistungsart(IList list, object obj)
        {
            var existing = (LeistungsartDto) obj;
            // The dialog edits a copy carrying only Id, Name and Preis, so cancelling leaves the
            // listed object unchanged.
            var leistungsart = new LeistungsartDto {Id = existing.Id, Name = existing.Name, Preis = existing.Preis};
            var dialog = GetLeistungsartEditorDialogViewModel(leistungsart);
            if (dialog.ShowDialog(this) == true)
            {
                // The copy replaces the original at the original's position, which keeps the
                // entry's place in the list.
                var index = list.IndexOf(obj);
                list[index] = leistungsart;
            }
        }

        private EditorDialogViewModel<LeistungsartDto> GetLeistungsartEditorDialogViewModel(LeistungsartDto leistungsart)
        {
            var generator = new ControlItemsGenerator();
            return new EditorDialogViewModel<LeistungsartDto>(leistungsart, generator, () => true);
        }

        private void AddAnweisungsart(object obj)
        {
            // A new entry starts as a default DTO and is appended only after the dialog is
            // confirmed.
            var anweisungsart = new AnweisungsartDto();
            var dialog = GetAnweisungsartEditorDialogViewModel(anweisungsart);
            if (dialog.ShowDialog(this) == true)
                ((IList) obj).Add(anweisungsart);
        }

        private void EditAnweisungsart(IList list, object obj)
        {
            var existing = (AnweisungsartDto) obj;
            // Only Id and Name are copied into the object the dialog edits.
            var anweisungsart = new AnweisungsartDto {Id = existing.Id, Name = existing.Name};
            var dialog = GetAnweisungsartEditorDialogViewModel(anweisungsart);
            if (dialog.ShowDialog(this) == true)
            {
                var index = list.IndexOf(obj);
                list[index] = anweisungsart;
            }
        }

        private EditorDialogViewModel<AnweisungsartDto> GetAnweisungsartEditorDialogViewModel(
            AnweisungsartDto anweisungsart)
        {
            var generator = new ControlItemsGenerator();
            return new EditorDialogViewModel<AnweisungsartDto>(anweisungsart, generator, () => true);
        }
    }
}
