/*
 * Edits a variable cost-centre-to-cost-centre Umlage. It binds three editor properties to option
 * lists from EditorDto: Kostenarten as a tree over KostenartBases, Quelle over Kostenstelles, and
 * Umlagenkostenart over Kostenarts.
 */
using System.Linq.Expressions;
using System;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.Export;
using Telrovik.Client.Presentation.Print;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    [HelpPage(@"Kostenstelle-zu-Kostenstelle_(variabel)")]
    class VariableKStKStUmlageEditor : UmlageEditor
    {
        public VariableKStKStUmlageEditor(int id) : base(id)
        {
            // The items sources are lambdas, so EditorDto is read only when they are invoked, not
            // during construction.
            this.HasProperty(u => (((VariableKStKStUmlageDto)u).Kostenarten))
                               .As<TreeViewItem>().WithItemsSource(() => EditorDto.KostenartBases);
            this.HasProperty(u => (((UmlagePreviewDto)u).Quelle)).WithItemsSource(() => EditorDto.Kostenstelles);
            this.HasProperty(u => (((VariableKStKStUmlageDto)u).Umlagenkostenart)).WithItemsSource(() => EditorDto.Kostenarts);
        }
        protected override UmlagePreviewDto.UmlageArt Type => UmlagePreviewDto.UmlageArt.KoppelumlageResUmlageMat;
    }
}
