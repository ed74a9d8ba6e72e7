/*
 * Shows the article master data as an editable list whose loading, saving and deleting each call
 * the service client directly. The constructor wires the lookup columns to collections on the
 * loaded list DTO. Creating an article is blocked while no cost types are available.
 */
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Artikel;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
    [TreeMenuItem("Artikelstamm", new[] { "Finanzcontrolling" }, Order = 200, RequiredFunction = 519u)]
    [HelpPage("Artikelplanung")]
    [RequiredModule(LicenseModule.Controlling)]
    internal class ArtikelstammList : EditableListViewModel<ArtikelDto>
    {
        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            // ShowDeletedItems is passed through, so the list's deleted-items setting decides
            // whether deleted articles are loaded.
            return await Service.Instance.Client
                .GetArtikelListAsync(null, null, null, ShowDeletedItems, cancellationToken);
        }

        protected override void DeleteItem(int id)
        {
            Service.Instance.Client.DeleteArtikel(id);
        }

        protected override int InternalSave(ArtikelDto sourceObject)
        {
            return Service.Instance.Client.SaveArtikel(sourceObject);
        }

        public ArtikelstammList()
        {
            // The item sources are lambdas, so each reads whatever ListDto holds when it runs and
            // follows reloads. Each cast assumes the service returned an ArtikelstammListDto.
            this.HasProperty(a => a.Kostenart)
                .WithItemsSource(() => ((ArtikelstammListDto)ListDto).AvailableKostenarts);

            this.HasProperty(a => a.Kostenstelle)
                .WithItemsSource(() => ((ArtikelstammListDto)ListDto).BebuchbareKostenstellen);

            this.HasProperty(a => a.Kostenträger)
                .WithItemsSource(() => ((ArtikelstammListDto)ListDto).BebuchbareKostenträger);

            // Group choices come from groups already used in the list, skipping empty ones. For
            // example, rows with "A", "", "A" and "B" offer A and B. AllowOtherValues lets the
            // user type a group that is not in that list.
            this.HasProperty(a => a.Gruppe)
                .WithItemsSource(() => ((ArtikelstammListDto)ListDto).List.OfType<ArtikelDto>().Where(e => !e.Gruppe.IsEmpty()).Select(e => e.Gruppe).Distinct())
                .AllowOtherValues();
        }

        public override object Icon => "EditTag";

        protected override void OpenCreateEditor()
        {
            // With no cost type to choose from, a new article could not be assigned one, so an
            // error dialog is shown and the base editor is not opened.
            if (!((ArtikelstammListDto)ListDto).AvailableKostenarts.Any())
            {
                ShowDialog(new TaskDialog
                {
                    Icon = TaskDialogStandardIcon.Error,
                    Caption = "Anlage neuer Artikel nicht möglich",
                    InstructionText = "Es können keine Artikel angelegt werden, da keine Kostenarten für die Artikelplanung konfiguriert sind",
                    Text = "Aktivieren Sie in den Stammdaten der gewünschten Kostenarten die Artikelplanung."
                });
                return;
            }

            base.OpenCreateEditor();
        }
    }
}
