using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Rechnung.Eskalation;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Rechnung;
using Telrovik.Reporting.Reports.Rechnung;
using Telrovik.Repository;
using Eskalation = Telrovik.DataModels.Rechnung.Eskalation.Eskalation;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    using Rechnung = Telrovik.DataModels.Rechnung.Rechnung;

    public partial class RechnungManager
    {
        private void CheckCanAuditRechnung(Rechnung rechnung)
        {
            if (!CanAuditRechnung(rechnung))
                throw new TelrovikSecurityException("Sie besitzen keine Berechtigung, die Rechnung zu prüfen.", new[] { rechnung });
        }

        private void CheckCanAuditAufteilung(Rechnung rechnung, Aufteilung aufteilung)
        {
            if (!CanAuditAufteilung(rechnung, aufteilung))
                throw new TelrovikSecurityException("Sie besitzen keine Berechtigung, die Aufteilung zu prüfen.", new[] { aufteilung });
        }

        /// <summary>
        /// Other invoices of the same creditor with the same invoice number.
        /// </summary>
        private RechnungPreviewDto[] GetDuplicates(RechnungDto rechnungDto)
        {
            return rechnungRepository.All()
                .Where(r => r.Id != rechnungDto.Id && r.IdentNr == rechnungDto.IdentNr && r.Rechnungsnummer == rechnungDto.Rechnungsnummer)
                .ToArray()
                .Select(r => Mapper.Map<RechnungPreviewDto>(r))
                .ToArray();
        }

        /// <summary>
        /// The changes of the invoice (key -1) and of each split (key: the split's id), with the
        /// handovers (Weitergaben) of the splits.
        /// </summary>
        private IEnumerable<KeyValuePair<int, HistoryItemDto>> GetHistoryItems(Rechnung rechnung)
        {
            var objectResolver = new HistoryObjectResolver(repositoryProvider);

            var rechnungItems = HistoryItem.GetItems(rechnung.EntityHistory?.Records ?? Enumerable.Empty<HistoryRecord>()).ToArray();
            foreach (var item in new DtoHistoryResolver<Rechnung, RechnungDto>(objectResolver).Resolve(rechnung, rechnungItems))
                yield return new KeyValuePair<int, HistoryItemDto>(-1, item);

            foreach (var aufteilung in rechnung.Aufteilungen)
            {
                var aufteilungItems = HistoryItem.GetItems(aufteilung.EntityHistory?.Records ?? Enumerable.Empty<HistoryRecord>()).ToArray();
                foreach (var item in new DtoHistoryResolver<Aufteilung, AufteilungDto>(objectResolver).Resolve(aufteilung, aufteilungItems))
                    yield return new KeyValuePair<int, HistoryItemDto>(aufteilung.Id, item);
                foreach (var weitergabe in WeitergabeResolver.Resolve(aufteilung, aufteilungItems))
                    yield return new KeyValuePair<int, HistoryItemDto>(aufteilung.Id, weitergabe);
            }
        }

        /// <summary>
        /// Writes the invoice's data to its archive document in the background; invoices without
        /// archive data are skipped.
        /// </summary>
        private Task SetData(Rechnung rechnung)
        {
            if (rechnung.ArchiveData == null)
                return Task.CompletedTask;

            return Task.Run(() => archiveManager.Archive.SetData(rechnung));
        }

        /// <summary>
        /// Creates the Rechnungslauf report of the finished invoice and stores it in the archive
        /// next to the invoice document.
        /// </summary>
        private void ArchiveRechnungslauf(int rechnungId)
        {
            var rechnung = rechnungRepository.AllWithoutPermissions().WithId(rechnungId).Single();
            // Without archive data the report cannot be linked to the invoice document.
            if (rechnung.ArchiveData == null)
                return;

            var dto = Mapper.Map<RechnungDto>(rechnung);
            var aufteilungen = rechnung.Aufteilungen.Where(a => !a.IsDeleted).Select(a => Mapper.Map<AufteilungDto>(a)).ToArray();
            var deletedAufteilungen = rechnung.Aufteilungen.Where(a => a.IsDeleted).Select(a => Mapper.Map<AufteilungDto>(a)).ToArray();
            var dataSource = new RechnungslaufDataSourceGenerator(ergebnisRepository, workflowDefinitionCache)
                .GetRechnungslaufDataSource(dto, aufteilungen, deletedAufteilungen, GetHistoryItems(rechnung).ToArray());

            var path = Path.Combine(Path.GetTempPath(), $"Rechnungslauf_{rechnung.Id}_{Guid.NewGuid():N}.pdf");
            try
            {
                Telrovik.Reporting.ReportCreator.CreateReportToDisk<RechnungslaufBericht>(dataSource, path);
                archiveManager.Archive.ImportRechnungslauf(rechnung, path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Invoices still in the workflow whose escalation is due; the escalation is decided as in
        /// GetRechnung.
        /// </summary>
        private IEnumerable<RechnungPreviewDto> GetEskalierteRechnungenRaw()
        {
            var rechnungen = permissiveRechnungRepository.All()
                .Where(r => !r.AnFiBuÜbermittelt && r.RejectedAt == null)
                .ToArray();

            foreach (var rechnung in rechnungen)
            {
                var dto = Mapper.Map<RechnungPreviewDto>(rechnung);
                if (!dto.GetCanHasEskalation())
                    continue;

                // The clock starts with the newest result of an earlier step, else with the
                // workflow start, else with the creation.
                var lastUpdate = ergebnisRepository.GetCurrentErgebnisse(rechnung.Id).ToArray()
                    .Where(e => (e is Rechnungsprüfungsergebnis r ? r.RechnungsprüfungId : ((Aufteilungsprüfungsergebnis)e).AufteilungsprüfungId) != rechnung.PrüfungId)
                    .Select(e => (DateTime?)e.Date)
                    .OrderByDescending(e => e)
                    .FirstOrDefault() ?? rechnung.WorkflowStart;

                dto.Eskalation = eskalationManager.GetCurrentEskalation(rechnung.CreatedAt, lastUpdate ?? rechnung.CreatedAt, rechnung.Zahlungsfrist,
                    rechnung.Skontogrenzen.Select(s => s.Tage).ToArray());
                if (dto.Eskalation != null)
                    yield return dto;
            }
        }

        /// <summary>
        /// The persons the invoice's escalation names, directly or through its groups.
        /// </summary>
        private IEnumerable<PersonWithEMailListDto> GetNotificationReceiversForRechnung(RechnungPreviewDto rechnung)
        {
            var eskalation = repositoryProvider.GetPermissiveRepository<Eskalation>().All()
                .WithId(rechnung.Eskalation.Id)
                .SingleOrDefault();
            if (eskalation == null)
                return Enumerable.Empty<PersonWithEMailListDto>();

            return (eskalation.Persons ?? Enumerable.Empty<DataModels.Staff.Person>())
                .Concat((eskalation.Groups ?? Enumerable.Empty<DataModels.Staff.Group>()).SelectMany(g => g.ActualPersons ?? Enumerable.Empty<DataModels.Staff.Person>()))
                .Where(p => !p.DeletedAt.HasValue)
                .GroupBy(p => p.Id)
                .Select(g => Mapper.Map<PersonWithEMailListDto>(g.First()))
                .ToArray();
        }
    }
}
