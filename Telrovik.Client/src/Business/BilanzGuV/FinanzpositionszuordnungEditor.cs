/*
 * Dialog view model for editing one assignment of a Kostenart to a financial position, with its
 * controls grouped under Finanzpositionszuordnung.
 */
using System.Collections.Generic;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.BilanzGuV
{
    class FinanzpositionszuordnungEditor : EditorDialogViewModel<FinanzpositionszuordnungKostenartDto>
    {
        public FinanzpositionszuordnungEditor(IEnumerable<KostenartListDto> kostenarten, FinanzpositionszuordnungKostenartDto finanzpositionszuordnung)
            : base(finanzpositionszuordnung, new ControlItemsGenerator {DefaultGroupName = "Finanzpositionszuordnung"})
        {

            // The lambda captures the kostenarten reference, so the Kostenart choices come from
            // that sequence whenever the items source is evaluated.
            this.HasProperty(o => o.Kostenart).WithItemsSource(() => kostenarten);

        }
    }
}
