using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CrystalDecisions.Shared;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.DataModels.Permission;
using Telrovik.ReportingDataSource;
using Telrovik.Repository;
using Telrovik.Shared;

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

        /// <summary>
        /// The reports of the main menu (Reports\_TreeMenu).
        /// </summary>
        public IEnumerable<ReportDto> GetStandaloneReports() => Telrovik.Reporting.ReportCreator.GetStandaloneReports().MapTo<ReportDto>();

        public Stream GetReportWithParameters(string reportName, ReportExportFormatType format, ReportParameterDto[] parameters)
            => GetReportForObjectWithParameters(reportName, format, parameters, null);

        /// <summary>
        /// Creates the report with the parameter values; parameters of the report named like a
        /// property of the current object take that property's value. A data source definition
        /// beside the report (same name, .xsd) is filled with these values, otherwise the report
        /// reads its data itself.
        /// </summary>
        public Stream GetReportForObjectWithParameters(string reportName, ReportExportFormatType format, ReportParameterDto[] parameters, Dto currentObject)
        {
            var metadata = Telrovik.Reporting.ReportCreator.GetMetadata(reportName);
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(metadata.RequiredModule));
            var person = PersonProvider.CurrentPerson;
            if (metadata.RequiredFunction is Function function)
                FunctionRequirement.Requires(person, function);

            var values = (parameters ?? new ReportParameterDto[0]).ToDictionary(p => p.Name, p => p.Object);
            if (currentObject != null)
                foreach (var property in currentObject.GetType().GetProperties().Where(p => metadata.Parameters.Any(m => m.Name == p.Name)))
                    values[property.Name] = property.GetValue(currentObject);

            var xsdPath = Path.ChangeExtension(Telrovik.Reporting.ReportCreator.GetReportPath(reportName), ".xsd");
            var dataSource = File.Exists(xsdPath) ? ReportDataSourceBuilder.BuildDataSet(xsdPath, values) : null;
            var exportFormat = (ExportFormatType)Enum.Parse(typeof(ExportFormatType), format.ToString());
            using (var output = Telrovik.Reporting.ReportCreator.CreateReport(reportName, exportFormat, (person.Id, string.Join(", ", person.ActualGroups.Select(g => g.Name))), values, dataSource))
            using (var stream = output.Export())
            {
                // The output file is deleted with the output, so the content is copied.
                var result = new MemoryStream();
                stream.CopyTo(result);
                result.Position = 0;
                return result;
            }
        }
    }
}
