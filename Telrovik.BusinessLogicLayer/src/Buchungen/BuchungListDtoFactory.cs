/*
 * Loads the queried planning postings with their references and maps them to DTOs. It then sets
 * each DTO's writable and deletable state from the current person's permissions, and wraps the
 * list with the type's available reports and create right. A dictionary keyed by Id links each DTO
 * back to its entity for the permission checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Reporting;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.DataModels.Base;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal static class BuchungListDtoFactory
    {
        public static PlanungsbuchungListDto<TDto> CreatePlanungsbuchungListDto<TRepo, TDto>(IQueryable<TRepo> list)
            where TRepo : DataModels.Controlling.Finanzcontrolling.Planungsbuchung
            where TDto : PlanungsbuchungDto
        {
            var dr = new DataRepository();

            // ToDictionary throws if two entities share an Id; the query runs here, so later
            // lookups only read memory.
            var dict = list.IncludeReferences<TRepo, TDto>().ToDictionary(e => e.Id);
            var writableFunc = PermissionHelper.GetReadableIsWritableFunc<TRepo>(dr.CurrentPerson);
            var deletableFunc = PermissionHelper.GetReadableIsDeletableFunc<TRepo>(dr.CurrentPerson);
            var dtoList = MapperFactory.Instance.GetMapper().Map<List<TDto>>(dict.Values);
            // Each iteration writes only its own DTO and reads the shared dictionary.
            Parallel.ForEach(dtoList, dto =>
            {
                // Entries flagged Plandeckung are skipped, so their IsWritable and IsDeletable
                // keep whatever the mapper set.
                if (dto.Flags.HasFlag(BuchungFlags.Plandeckung) == false)
                {
                    dto.IsWritable = writableFunc(dict[dto.Id]);
                    dto.IsDeletable = !dto.Flags.HasFlag(BuchungFlags.Plandeckung) && deletableFunc(dict[dto.Id]);
                }
            });
            // Reports and CanCreate depend only on TRepo, not on the listed entries.
            return new PlanungsbuchungListDto<TDto>
            {
                List = new List<MinimalDto>(dtoList),
                Reports = Manager<ReportManager>.Instance.GetAvailableReports(typeof(TRepo), true).ToList(),
                CanCreate = dr.CanCreate(typeof(TRepo))
            };
        }
    }
}
