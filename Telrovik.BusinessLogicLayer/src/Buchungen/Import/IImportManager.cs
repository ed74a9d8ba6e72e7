using System.Collections.Generic;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    public interface IImportManager
    {
        void ClearImportList();
        void Delete(IEnumerable<int> ids);
        /// <summary>
        /// When showErrorsOnly is true, only bookings with errors are listed.
        /// </summary>
        ImportbuchungListDto GetList(bool showErrorsOnly);
        /// <summary>
        /// Asynchronous; callers should await it before reading the list again.
        /// </summary>
        Task WriteImportAsync();
        /// <summary>
        /// Saves a corrected booking of the list and returns its id.
        /// </summary>
        int Save(ImportbuchungDto dto);
        void Add(IEnumerable<ImportbuchungDto> importbuchungen);
        bool AreAllImportbuchungenValid { get; }
        bool IsImportActive { get; }
    }
}
