/*
 * Defines the editor for a Kostenstelle record. The constructor says which fields take their
 * choices from lists on the editor DTO and which collections open another editor on double-click.
 * The overrides send loading, creating an empty record, saving and deleting to the shared service
 * client.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using System;
using System.Collections;

namespace Telrovik.Client.Business.Base
{
    [HelpPage("Kostenstelle_Stammdaten")]
    internal sealed class KostenstelleEditorViewModel : BusinessBaseObjectEditor<KostenstelleBaseDto, KostenstelleEditorDto>
    {
        public KostenstelleEditorViewModel(int id) : base(id)
        {
            // Both person fields share the People list. The lambda reads EditorDto each time it
            // runs, so it sees the editor DTO current at that moment rather than at construction.
            HasProperty((KostenstelleBaseDto k) => ((KostenstelleDto)k).Verantwortlicher).WithItemsSource(() => EditorDto.People);
            HasProperty((KostenstelleBaseDto k) => ((KostenstelleDto)k).Stellvertreter).WithItemsSource(() => EditorDto.People);
            // The casts to KostenstelleDto mean these fields expect the edited object to be that
            // concrete type, while Projekte below reads straight from the base type.
            HasProperty((KostenstelleBaseDto k) => ((KostenstelleDto)k).Kostenträger).AsCollection().OnDoubleClick(ShowKostenträger);
            
            HasProperty((KostenstelleBaseDto k) => ((KostenstelleDto)k).Mitarbeiter).AsCollection().As<MitarbeiterListItem>();
            HasProperty((KostenstelleBaseDto k) => k.Projekte).AsCollection().OnDoubleClick(ShowProjekt);
        }

        /// <summary>
        /// Opens the Kostenträger editor for the double-clicked row's Id; obj must be a
        /// KostenträgerListDto or the cast throws.
        /// </summary>
        private async void ShowKostenträger(IList list, object obj)
        {
            await new KostenträgerEditorViewModel(((KostenträgerListDto)obj).Id).OpenExisting();
        }

        private async void ShowProjekt(IList list, object obj)
        {
            await new ProjektEditorViewModel(((ProjektListBaseDto)obj).Id).OpenExisting();
        }

        protected override Func<int, KostenstelleEditorDto> Get => Service.Instance.Client.GetKostenstelle;
        /// <summary>
        /// An empty record is requested with the parent converted to a GeschäftsbereichListDto by
        /// GetListObj, and isConcrete passed on unchanged.
        /// </summary>
        protected override Func<IBusinessBaseSummeDto, bool, KostenstelleEditorDto> GetEmpty => (parent, isConcrete) => Service.Instance.Client.GetEmptyKostenstelle(GetListObj<IBusinessBaseSummeDto, GeschäftsbereichListDto>(parent), isConcrete);

        protected override void Delete()
        {
            Service.Instance.Client.DeleteKostenstelle(SourceObject.Id);
        }

        protected override int SaveInternal()
        {
            return Service.Instance.Client.SaveKostenstelle(SourceObject);
        }
    }
}
