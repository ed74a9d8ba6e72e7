using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels.Controlling.Finanzcontrolling;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    /// <summary>
    /// Import of Planbuchungen; the client reads the Excel files into the list.
    /// </summary>
    public class PlanbuchungImportManager : ImportManager<PlanbuchungImportManager, PlanungImportbuchungDto, Planbuchung>
    {
    }
}
