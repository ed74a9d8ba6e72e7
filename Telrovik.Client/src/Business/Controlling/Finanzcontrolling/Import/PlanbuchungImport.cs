/*
 * Adds the menu entry for the plan booking import, second under Buchungsimport. All import
 * behaviour comes from the planning import base, with Excel files only and an added priority
 * column.
 */
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    [CorrespondingView(typeof(ImportList))]
    [TreeMenuItem(
        "Planimport",
        new[] { "Finanzcontrolling", "Buchungsimport" },
        Order = 2,
        RequiredFunction = 131589u
    )]
    [HelpPage("Buchungsimport")]
    [RequiredModule(LicenseModule.Controlling)]
    internal class PlanbuchungImport : PlanungImport<PlanungImportbuchungDto>
    {
        // Plan basis; the forecast import shares everything else and differs in this value.
        protected override BusinessObjects.Controlling.Finanzcontrolling.BasisDto.BasisType BasisType =>
            BusinessObjects.Controlling.Finanzcontrolling.BasisDto.BasisType.Plan;

        public override string Title => "Planimport";
    }
}
