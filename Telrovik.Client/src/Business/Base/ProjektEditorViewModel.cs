/*
 * Defines the editor for a Projekt record. Its fields are tied to person, Kostenstelle and
 * Geschäftsfeld lists from the editor DTO. The start and end dates become read-only for long-term
 * projects, and loading, creating, saving and deleting go through the service client.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using System;

namespace Telrovik.Client.Business.Base
{
    [HelpPage("Projekt_Stammdaten")]
    internal sealed class ProjektEditorViewModel : BusinessBaseObjectEditor<ProjektBaseDto, ProjektEditorDto>
    {
        public ProjektEditorViewModel(int id) : base(id)
        {
            HasProperty((ProjektBaseDto p) => ((ProjektDto)p).Verantwortlicher).WithItemsSource(() => EditorDto.People);
            HasProperty((ProjektBaseDto p) => ((ProjektDto)p).Stellvertreter).WithItemsSource(() => EditorDto.People);
            // Kostenstelle and Geschäftsfeld are read from the base type, so unlike the person
            // fields they need no cast to ProjektDto.
            HasProperty((ProjektBaseDto p) => p.Kostenstelle).WithItemsSource(() => EditorDto.Kostenstellen);
            HasProperty((ProjektBaseDto p) => p.Geschäftsfeld).WithItemsSource(() => EditorDto.Geschäftsfelder);
            
            // Both dates use the same predicate, so flagging a project as long-term locks start
            // and end together.
            HasProperty((ProjektBaseDto p) => p.Projektbeginn).ReadOnlyWhen(IsLangzeitProjekt);
            HasProperty((ProjektBaseDto p) => p.Projektende).ReadOnlyWhen(IsLangzeitProjekt);
        }

        /// <summary>
        /// Uses a type pattern rather than a cast, so an object that is not a ProjektDto counts as
        /// not long-term and its dates stay editable instead of throwing.
        /// </summary>
        private bool IsLangzeitProjekt(ProjektBaseDto dto)
        {
            return dto is ProjektDto project && project.Langzeitprojekt;
        }

        protected override Func<int, ProjektEditorDto> Get => Service.Instance.Client.GetProjekt;
        /// <summary>
        /// New projects are requested under the parent converted to a ClusterListDto.
        /// </summary>
        protected override Func<IBusinessBaseSummeDto, bool, ProjektEditorDto> GetEmpty => (parent, isConcrete) => Service.Instance.Client.GetEmptyProjekt(GetListObj<IBusinessBaseSummeDto, ClusterListDto>(parent), isConcrete);

        protected override int SaveInternal()
        {
            return Service.Instance.Client.SaveProjekt(SourceObject);
        }

        protected override void Delete()
        {
            Service.Instance.Client.DeleteProjekt(SourceObject.Id);
        }
    }
}
