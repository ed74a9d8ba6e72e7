using System;
using System.Collections.Generic;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Reporting;

namespace Telrovik.BusinessLogicLayer.Reporting
{
    /// <summary>
    /// The report templates offered for an entity type.
    /// </summary>
    public class ReportManager : Manager<ReportManager>
    {
        /// <summary>
        /// The reports for a list of entities (withEntityEmbeddeds) or for a single entity.
        /// </summary>
        public IEnumerable<ReportDto> GetAvailableReports(Type entityType, bool withEntityEmbeddeds = false)
        {
            var numerus = withEntityEmbeddeds ? Telrovik.Reporting.ReportCreator.Numerus.Plural : Telrovik.Reporting.ReportCreator.Numerus.Singular;
            return Telrovik.Reporting.ReportCreator.GetReports(entityType, numerus).MapTo<ReportDto>();
        }
    }
}
