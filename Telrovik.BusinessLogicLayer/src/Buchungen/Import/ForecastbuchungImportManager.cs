using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels.Controlling.Finanzcontrolling;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    /// <summary>
    /// Import of Forecastbuchungen; the client reads the Excel files into the list.
    /// </summary>
    public class ForecastbuchungImportManager : ImportManager<ForecastbuchungImportManager, PlanungImportbuchungDto, Forecastbuchung>
    {
    }
}
