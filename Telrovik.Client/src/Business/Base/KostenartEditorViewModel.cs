using System;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Base
{
    /// <summary>
    /// Editor for a cost type; the help key links this screen to its help page.
    /// </summary>
    [HelpPage("Kostenart_Stammdaten")]
    internal sealed class KostenartEditorViewModel : BusinessBaseObjectEditor<KostenartBaseDto, KostenartEditorDto>
    {
        public KostenartEditorViewModel(int id) : base(id)
        {
            HasProperty((KostenartBaseDto k) => ((KostenartDto)k).Saisonkurve).WithItemsSource(() => EditorDto.Saisonkurven);
            HasProperty((KostenartBaseDto k) => ((KostenartDto)k).Bilanzposition).WithItemsSource(() => EditorDto.Bilanzpositionen);
            HasProperty((KostenartBaseDto k) => ((KostenartDto)k).AlternativeBilanzposition).WithItemsSource(() => EditorDto.Bilanzpositionen);
        }

        protected override Func<int, KostenartEditorDto> Get => Service.Instance.Client.GetKostenart;

        /// <summary>
        /// A new cost type is created under an account group, so the parent is narrowed to a
        /// KontengruppeListDto.
        /// </summary>
        protected override Func<IBusinessBaseSummeDto, bool, KostenartEditorDto> GetEmpty => (parent, isConcrete) => Service.Instance.Client.GetEmptyKostenart(GetListObj<IBusinessBaseSummeDto, KontengruppeListDto>(parent), isConcrete);

        protected override int SaveInternal()
        {
            return Service.Instance.Client.SaveKostenart(SourceObject);
        }

        protected override void Delete()
        {
            Service.Instance.Client.DeleteKostenart(SourceObject.Id);
        }
    }
}
