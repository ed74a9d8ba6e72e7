/*
 * Defines the editor for a Kostenträger record on the same base editor as Kostenstelle. The
 * constructor ties the person, Kostenstelle, Leistungstyp and Leistungsgruppen fields to choice
 * lists on the editor DTO. The overrides send get, create, save and delete calls to the service
 * client.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using System;

namespace Telrovik.Client.Business.Base
{
    [HelpPage("Kostenträger_Stammdaten")]
    internal sealed class KostenträgerEditorViewModel : BusinessBaseObjectEditor<KostenträgerBaseDto, KostenträgerEditorDto>
    {
        public KostenträgerEditorViewModel(int id) : base(id)
        {
            HasProperty((KostenträgerBaseDto k) => ((KostenträgerDto)k).Verantwortlicher).WithItemsSource(() => EditorDto.People);
            HasProperty((KostenträgerBaseDto k) => ((KostenträgerDto)k).Stellvertreter).WithItemsSource(() => EditorDto.People);
            HasProperty((KostenträgerBaseDto k) => ((KostenträgerDto)k).Kostenstelle).WithItemsSource(() => EditorDto.Kostenstellen);
            HasProperty((KostenträgerBaseDto k) => ((KostenträgerDto)k).Leistungstyp).WithItemsSource(() => EditorDto.Leistungstypen);
            // Leistungsgruppen is given a list source like the single-choice fields above, with no
            // AsCollection call.
            HasProperty((KostenträgerBaseDto k) => ((KostenträgerDto)k).Leistungsgruppen).WithItemsSource(() => EditorDto.Leistungsgruppen);
        }

        protected override Func<int, KostenträgerEditorDto> Get => Service.Instance.Client.GetKostenträger;
        /// <summary>
        /// An empty record is requested with the parent converted to a GeschäftsfeldListDto through
        /// GetListObj, and isConcrete passed on unchanged.
        /// </summary>
        protected override Func<IBusinessBaseSummeDto, bool, KostenträgerEditorDto> GetEmpty => (parent, isConcrete) => Service.Instance.Client.GetEmptyKostenträger(GetListObj<IBusinessBaseSummeDto, GeschäftsfeldListDto>(parent), isConcrete);

        protected override int SaveInternal()
        {
            return Service.Instance.Client.SaveKostenträger(SourceObject);
        }

        protected override void Delete()
        {
            // Deletion sends only SourceObject's Id to the service.
            Service.Instance.Client.DeleteKostenträger(SourceObject.Id);
        }
    }
}
