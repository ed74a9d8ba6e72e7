using System;
using System.Collections;
using System.Linq;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition;
using Telrovik.Client.Business.Base;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.BilanzGuV
{
    /// <summary>
    /// Editor for a financial position; its cost type assignments are edited in a dialog of their
    /// own.
    /// </summary>
    [HelpPage("Finanzpositionen")]
    sealed class FinanzpositionEditorViewModel : BusinessBaseObjectEditor<FinanzpositionBaseDto, FinanzpositionEditorDto>
    {
        public FinanzpositionEditorViewModel(int id) : base(id)
        {
            HasProperty((FinanzpositionBaseDto f) => ((FinanzpositionDto)f).Kostenartzuordnungen).AsCollection().OnEdit(EditZuordnung);
        }

        /// <summary>
        /// Edits a copy of the assignment, which replaces the original only when the dialog is
        /// confirmed.
        /// </summary>
        private void EditZuordnung(IList list, object obj)
        {
            var zuordnung = (FinanzpositionszuordnungKostenartDto)obj;
            var copy = new FinanzpositionszuordnungKostenartDto();
            Fasterflect.MapExtensions.MapProperties(zuordnung, copy);
            if (new FinanzpositionszuordnungEditor(EditorDto.Kostenarten, copy).ShowDialog(this) == true)
            {
                var index = list.IndexOf(zuordnung);
                list[index] = copy;
            }
        }

        protected override Func<int, FinanzpositionEditorDto> Get => Service.Instance.Client.GetFinanzposition;

        /// <summary>
        /// A new position is created under a level, so the parent is narrowed to a
        /// FinanzpositionsebeneListDto.
        /// </summary>
        protected override Func<IBusinessBaseSummeDto, bool, FinanzpositionEditorDto> GetEmpty => (parent, isConcrete) => Service.Instance.Client.GetEmptyFinanzposition(GetListObj<IBusinessBaseSummeDto, FinanzpositionsebeneListDto>(parent), isConcrete);

        protected override int SaveInternal()
        {
            return Service.Instance.Client.SaveFinanzposition(SourceObject);
        }

        protected override void Delete()
        {
            Service.Instance.Client.DeleteFinanzposition(SourceObject.Id);
        }
    }
}
