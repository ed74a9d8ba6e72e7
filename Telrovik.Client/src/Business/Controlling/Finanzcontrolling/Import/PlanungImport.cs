/*
 * Shared base for the plan and forecast imports: it offers only the Excel file filter and no
 * server parsers, and it adds a "Priorität" column to the base Excel column list.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    internal abstract class PlanungImport<TImportbuchungDto> : Import<TImportbuchungDto>
        where TImportbuchungDto : PlanungImportbuchungDto, new()
    {
        protected override IEnumerable<ImportFileFilter> GetFileFilters()
        {
            yield return GetExcelFileFilter();
        }

        protected override IEnumerable<ImportColumnSelectorProperty> ExcelImportProperties =>
            base.ExcelImportProperties.Append(new ImportColumnSelectorProperty("Priorität"));
    }
}
