/*
 * Adds the menu entry for the forecast booking import. It reuses the planning import, with its
 * Excel-only file filter and extra priority column, and differs from the plan import only in basis
 * type, title and menu order.
 */
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    [CorrespondingView(typeof(ImportList))]
    [TreeMenuItem(
        "Forecastimport",
        new[] { "Finanzcontrolling", "Buchungsimport" },
        Order = 3,
        RequiredFunction = 131589u
    )]
    [HelpPage("Buchungsimport")]
    [RequiredModule(LicenseModule.Controlling)]
    internal class ForecastbuchungImport : PlanungImport<PlanungImportbuchungDto>
    {
        // Selects the forecast basis instead of the plan basis.
        protected override BasisDto.BasisType BasisType =>
            BasisDto.BasisType.Forecast;

        public override string Title => "Forecastimport";
    }
}
