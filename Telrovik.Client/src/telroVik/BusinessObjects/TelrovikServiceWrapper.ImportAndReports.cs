/*
 * Forwards import, planning-comment, booking-search, report, access-control and staff-catalogue
 * operations to the remote service through Service.Instance. Every operation comes as a blocking
 * method and an Async twin. Both build a lambda that calls the same-named method on the client
 * object handed to them, and pass that lambda with their own name to ExecuteRequest or
 * ExecuteRequestAsync. The wrapper keeps no state, checks no arguments and adds no logic, so
 * results, nulls and errors are whatever those two calls produce. No order between the calls is
 * enforced here.
 */
using Telrovik.Client.ServiceClient;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Import;
using Serialize.Linq.Nodes;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Staff;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Telrovik.BusinessObjects
{
    /// <summary>
    /// Implements a wrapper for Telrovik.Client.ServiceClient.Service.
    /// </summary>
    internal partial class TelrovikServiceWrapper
    {
        /// <summary>
        /// Every non-Async member below follows this pattern. nameof supplies the wrapper's own
        /// method name as the first argument. The lambda receives its client as a parameter from
        /// ExecuteRequest, so the wrapper never creates or stores a client. Renaming a method also
        /// changes the name string that is sent along.
        /// </summary>
        public IEnumerable<BasisDto> GetPlanstandTargets()
        {
            return Service.Instance.ExecuteRequest(nameof(GetPlanstandTargets),
                client => client.GetPlanstandTargets());
        }

        /// <summary>
        /// Every Async member follows this pattern. The token defaults to null and goes only to
        /// ExecuteRequestAsync, never into the client call, so any cancellation depends on
        /// ExecuteRequestAsync. Because nameof is taken from this method, the name passed is
        /// GetPlanstandTargetsAsync, not GetPlanstandTargets.
        /// </summary>
        public Task<IEnumerable<BasisDto>> GetPlanstandTargetsAsync(CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetPlanstandTargetsAsync),
                client => client.GetPlanstandTargetsAsync(), cancellationToken);
        }

        /// <summary>
        /// The dto is captured by the lambda and reaches the client unchanged. Nothing is returned,
        /// so success can only be seen as the absence of an exception from ExecuteRequest.
        /// </summary>
        public void SavePlankommentar(PlankommentarDto plankommentarDto)
        {
            Service.Instance.ExecuteRequest(nameof(SavePlankommentar),
                client => client.SavePlankommentar(plankommentarDto));
        }

        public Task SavePlankommentarAsync(PlankommentarDto plankommentarDto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(SavePlankommentarAsync),
                client => client.SavePlankommentarAsync(plankommentarDto), cancellationToken);
        }

        /// <summary>
        /// Both the list dto and the basis dto are forwarded untouched, in the same order. Which
        /// entries get removed is decided entirely on the client side.
        /// </summary>
        public void DeletePlankommentar(BusinessBaseObjectListDto businessBaseObjectListDto, BasisDto basisDto)
        {
            Service.Instance.ExecuteRequest(nameof(DeletePlankommentar),
                client => client.DeletePlankommentar(businessBaseObjectListDto, basisDto));
        }

        public Task DeletePlankommentarAsync(BusinessBaseObjectListDto businessBaseObjectListDto, BasisDto basisDto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(DeletePlankommentarAsync),
                client => client.DeletePlankommentarAsync(businessBaseObjectListDto, basisDto), cancellationToken);
        }

        /// <summary>
        /// showErrorsOnly and basisType are forwarded unchanged. Any filtering to erroneous entries
        /// happens beyond this wrapper, never here.
        /// </summary>
        public ImportbuchungListDto GetImportbuchungList(bool showErrorsOnly, BasisDto.BasisType basisType)
        {
            return Service.Instance.ExecuteRequest(nameof(GetImportbuchungList),
                client => client.GetImportbuchungList(showErrorsOnly, basisType));
        }

        public Task<ImportbuchungListDto> GetImportbuchungListAsync(bool showErrorsOnly, BasisDto.BasisType basisType, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetImportbuchungListAsync),
                client => client.GetImportbuchungListAsync(showErrorsOnly, basisType), cancellationToken);
        }

        /// <summary>
        /// Returns the int produced by the client call as is. The wrapper gives the number no
        /// meaning and does not check it.
        /// </summary>
        public int SaveImportbuchung(ImportbuchungDto dto, BasisDto.BasisType basisType)
        {
            return Service.Instance.ExecuteRequest(nameof(SaveImportbuchung),
                client => client.SaveImportbuchung(dto, basisType));
        }

        public Task<int> SaveImportbuchungAsync(ImportbuchungDto dto, BasisDto.BasisType basisType, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(SaveImportbuchungAsync),
                client => client.SaveImportbuchungAsync(dto, basisType), cancellationToken);
        }

        /// <summary>
        /// The id sequence is passed as given, without being enumerated or copied here. A lazy
        /// sequence is therefore evaluated wherever the client enumerates it, and an empty sequence
        /// reaches the client unchanged.
        /// </summary>
        public void DeleteImportbuchungen(IEnumerable<int> ids, BasisDto.BasisType basisType)
        {
            Service.Instance.ExecuteRequest(nameof(DeleteImportbuchungen),
                client => client.DeleteImportbuchungen(ids, basisType));
        }

        /// <summary>
        /// Same forwarding as the blocking version. Only the token is extra, and it stays with
        /// ExecuteRequestAsync.
        /// </summary>
        public Task DeleteImportbuchungenAsync(IEnumerable<int> ids, BasisDto.BasisType basisType, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(DeleteImportbuchungenAsync),
                client => client.DeleteImportbuchungenAsync(ids, basisType), cancellationToken);
        }

        /// <summary>
        /// Unlike DeleteImportbuchungen, this takes no ids, only the basis type. Whatever range of
        /// entries it affects is chosen by the client call.
        /// </summary>
        public void ClearImportList(BasisDto.BasisType basisType)
        {
            Service.Instance.ExecuteRequest(nameof(ClearImportList),
                client => client.ClearImportList(basisType));
        }

        public Task ClearImportListAsync(BasisDto.BasisType basisType, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(ClearImportListAsync),
                client => client.ClearImportListAsync(basisType), cancellationToken);
        }

        /// <summary>
        /// The sequence of bookings is handed on unmaterialised, just like the ids in
        /// DeleteImportbuchungen. Duplicates or an empty sequence pass through without any check
        /// here.
        /// </summary>
        public void AddImportbuchungen(IEnumerable<ImportbuchungDto> importbuchungen, BasisDto.BasisType basisType)
        {
            Service.Instance.ExecuteRequest(nameof(AddImportbuchungen),
                client => client.AddImportbuchungen(importbuchungen, basisType));
        }

        public Task AddImportbuchungenAsync(IEnumerable<ImportbuchungDto> importbuchungen, BasisDto.BasisType basisType, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(AddImportbuchungenAsync),
                client => client.AddImportbuchungenAsync(importbuchungen, basisType), cancellationToken);
        }

        /// <summary>
        /// Takes only the upload object and no basis type, unlike the neighbouring import members.
        /// The upload is forwarded as is.
        /// </summary>
        public void ReadImport(ImportUpload importData)
        {
            Service.Instance.ExecuteRequest(nameof(ReadImport),
                client => client.ReadImport(importData));
        }

        public Task ReadImportAsync(ImportUpload importData, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(ReadImportAsync),
                client => client.ReadImportAsync(importData), cancellationToken);
        }

        /// <summary>
        /// Only the basis type is sent. Any precondition about a prior ReadImport or a validity
        /// check is not tested in this wrapper.
        /// </summary>
        public void WriteImport(BasisDto.BasisType basisType)
        {
            Service.Instance.ExecuteRequest(nameof(WriteImport),
                client => client.WriteImport(basisType));
        }

        public Task WriteImportAsync(BasisDto.BasisType basisType, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(WriteImportAsync),
                client => client.WriteImportAsync(basisType), cancellationToken);
        }

        /// <summary>
        /// The bool comes straight from the client call. Nothing is cached, so each call goes
        /// through ExecuteRequest again and may give a different answer.
        /// </summary>
        public bool AreAllImportbuchungenValid(BasisDto.BasisType basisType)
        {
            return Service.Instance.ExecuteRequest(nameof(AreAllImportbuchungenValid), 
                client => client.AreAllImportbuchungenValid(basisType));
        }

        public Task<bool> AreAllImportbuchungenValidAsync(BasisDto.BasisType basisType, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(AreAllImportbuchungenValidAsync),
                client => client.AreAllImportbuchungenValidAsync(basisType), cancellationToken);
        }

        /// <summary>
        /// Like AreAllImportbuchungenValid, the flag is fetched anew on each call and returned
        /// without change.
        /// </summary>
        public bool IsImportActive(BasisDto.BasisType basisType)
        {
            return Service.Instance.ExecuteRequest(nameof(IsImportActive), 
                client => client.IsImportActive(basisType));
        }

        public Task<bool> IsImportActiveAsync(BasisDto.BasisType basisType, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(IsImportActiveAsync),
                client => client.IsImportActiveAsync(basisType), cancellationToken);
        }

        /// <summary>
        /// When omitted, timeout is 30, and that value is forwarded unchanged. The wrapper attaches
        /// no unit and does no range check, so zero or negative values reach the client as given.
        /// </summary>
        public bool IsParserActive(int timeout = 30)
        {
            return Service.Instance.ExecuteRequest(nameof(IsParserActive), 
                client => client.IsParserActive(timeout));
        }

        /// <summary>
        /// The timeout goes into the client call, while the cancellation token goes to
        /// ExecuteRequestAsync. The two are independent settings.
        /// </summary>
        public Task<bool> IsParserActiveAsync(int timeout = 30, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(IsParserActiveAsync),
                client => client.IsParserActiveAsync(timeout), cancellationToken);
        }

        /// <summary>
        /// The parser descriptions are returned as the client yields them. The sequence is neither
        /// copied nor filtered here.
        /// </summary>
        public IEnumerable<ImportParserInfo> GetImportParserInfos()
        {
            return Service.Instance.ExecuteRequest(nameof(GetImportParserInfos), 
                client => client.GetImportParserInfos());
        }

        public Task<IEnumerable<ImportParserInfo>> GetImportParserInfosAsync(CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetImportParserInfosAsync), 
                client => client.GetImportParserInfosAsync(), cancellationToken);
        }

        /// <summary>
        /// Returns the rules from the client without caching. Two calls therefore make two
        /// requests.
        /// </summary>
        public IEnumerable<ImportRule> GetImportRules()
        {
            return Service.Instance.ExecuteRequest(nameof(GetImportRules), 
                client => client.GetImportRules());
        }

        public Task<IEnumerable<ImportRule>> GetImportRulesAsync(CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetImportRulesAsync), 
                client => client.GetImportRulesAsync(), cancellationToken);
        }

        /// <summary>
        /// The rule sequence is passed as given and not enumerated here. Whether the client
        /// replaces the full set or merges it is decided on the far side.
        /// </summary>
        public void SaveImportRules(IEnumerable<ImportRule> rules)
        {
            Service.Instance.ExecuteRequest(nameof(SaveImportRules), 
                client => client.SaveImportRules(rules));
        }

        public Task SaveImportRulesAsync(IEnumerable<ImportRule> rules, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(SaveImportRulesAsync), 
                client => client.SaveImportRulesAsync(rules), cancellationToken);
        }

        /// <summary>
        /// The nullable date is passed back untouched. A null from the client reaches the caller as
        /// null, with no default substituted.
        /// </summary>
        public DateTime? GetLastImportDate()
        {
            return Service.Instance.ExecuteRequest(nameof(GetLastImportDate), 
                client => client.GetLastImportDate());
        }

        public Task<DateTime?> GetLastImportDateAsync(CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetLastImportDateAsync), 
                client => client.GetLastImportDateAsync(), cancellationToken);
        }

        /// <summary>
        /// The expression is a serialisable expression-tree node from Serialize.Linq. It is
        /// forwarded without being built or inspected here, and count and excludeDeletedItems pass
        /// through unchanged. When the flag is omitted, it is false.
        /// </summary>
        public BuchungSucheListDto SearchBuchungen(ExpressionNode expression, int count, bool excludeDeletedItems = false)
        {
            return Service.Instance.ExecuteRequest(nameof(SearchBuchungen), 
                client => client.SearchBuchungen(expression, count, excludeDeletedItems));
        }

        /// <summary>
        /// Both excludeDeletedItems and cancellationToken are optional. To pass a token
        /// positionally, the flag must be given first; otherwise use a named argument, for example
        /// cancellationToken: token.
        /// </summary>
        public Task<BuchungSucheListDto> SearchBuchungenAsync(ExpressionNode expression, int count, bool excludeDeletedItems = false, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(SearchBuchungenAsync), 
                client => client.SearchBuchungenAsync(expression, count, excludeDeletedItems), cancellationToken);
        }

        /// <summary>
        /// Returns the report descriptions exactly as the client supplies them.
        /// </summary>
        public IEnumerable<ReportDto> GetStandaloneReports()
        {
            return Service.Instance.ExecuteRequest(nameof(GetStandaloneReports), 
                client => client.GetStandaloneReports());
        }

        public Task<IEnumerable<ReportDto>> GetStandaloneReportsAsync(CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetStandaloneReportsAsync), 
                client => client.GetStandaloneReportsAsync(), cancellationToken);
        }

        /// <summary>
        /// The returned Stream is handed back as is. The wrapper neither reads, rewinds nor
        /// disposes it, so disposing it is left to the caller. The parameters array is passed by
        /// reference, so a null or empty array reaches the client unchanged.
        /// </summary>
        public Stream GetReportWithParameters(string reportName, ReportExportFormatType format, ReportParameterDto[] parameters)
        {
            return Service.Instance.ExecuteRequest(nameof(GetReportWithParameters), 
                client => client.GetReportWithParameters(reportName, format, parameters));
        }

        public Task<Stream> GetReportWithParametersAsync(string reportName, ReportExportFormatType format, ReportParameterDto[] parameters, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetReportWithParametersAsync), 
                client => client.GetReportWithParametersAsync(reportName, format, parameters), cancellationToken);
        }

        /// <summary>
        /// Same as GetReportWithParameters, plus currentObject, typed as the base Dto. This lets
        /// any dto-derived object be passed without conversion.
        /// </summary>
        public Stream GetReportForObjectWithParameters(string reportName, ReportExportFormatType format, ReportParameterDto[] parameters, Dto currentObject)
        {
            return Service.Instance.ExecuteRequest(nameof(GetReportForObjectWithParameters), 
                client => client.GetReportForObjectWithParameters(reportName, format, parameters, currentObject));
        }

        /// <summary>
        /// The report name, format, parameters and object go to the client call. The token goes
        /// only to ExecuteRequestAsync.
        /// </summary>
        public Task<Stream> GetReportForObjectWithParametersAsync(string reportName, ReportExportFormatType format, ReportParameterDto[] parameters, Dto currentObject, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetReportForObjectWithParametersAsync), 
                client => client.GetReportForObjectWithParametersAsync(reportName, format, parameters, currentObject), cancellationToken);
        }

        /// <summary>
        /// The list and the object it belongs to are forwarded in that order. The two parameters
        /// have different types, so swapping them would not compile.
        /// </summary>
        public void SaveAccessControlList(AccessControlListDto aclDto, Dto baseDto)
        {
            Service.Instance.ExecuteRequest(nameof(SaveAccessControlList), 
                client => client.SaveAccessControlList(aclDto, baseDto));
        }

        public Task SaveAccessControlListAsync(AccessControlListDto aclDto, Dto baseDto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(SaveAccessControlListAsync), 
                client => client.SaveAccessControlListAsync(aclDto, baseDto), cancellationToken);
        }

        /// <summary>
        /// The object whose list is wanted is passed as its base type Dto. The returned list is not
        /// checked for null here.
        /// </summary>
        public AccessControlListDto GetAccessControlList(Dto dto)
        {
            return Service.Instance.ExecuteRequest(nameof(GetAccessControlList), 
                client => client.GetAccessControlList(dto));
        }

        public Task<AccessControlListDto> GetAccessControlListAsync(Dto dto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetAccessControlListAsync), 
                client => client.GetAccessControlListAsync(dto), cancellationToken);
        }

        /// <summary>
        /// Returns the staff categories exactly as the client yields them, with no caching.
        /// </summary>
        public IEnumerable<PersonalkategorieDto> GetPersonalkategories()
        {
            return Service.Instance.ExecuteRequest(nameof(GetPersonalkategories), 
                client => client.GetPersonalkategories());
        }

        public Task<IEnumerable<PersonalkategorieDto>> GetPersonalkategoriesAsync(CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetPersonalkategoriesAsync), 
                client => client.GetPersonalkategoriesAsync(), cancellationToken);
        }

        /// <summary>
        /// The category sequence is forwarded unmaterialised. An empty sequence is not rejected
        /// here.
        /// </summary>
        public void SavePersonalkategories(IEnumerable<PersonalkategorieDto> personalkategorien)
        {
            Service.Instance.ExecuteRequest(nameof(SavePersonalkategories), 
                client => client.SavePersonalkategories(personalkategorien));
        }

        public Task SavePersonalkategoriesAsync(IEnumerable<PersonalkategorieDto> personalkategorien, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(SavePersonalkategoriesAsync), 
                client => client.SavePersonalkategoriesAsync(personalkategorien), cancellationToken);
        }

        /// <summary>
        /// Returns the service types from the client unchanged.
        /// </summary>
        public IEnumerable<LeistungstypDto> GetLeistungstyps()
        {
            return Service.Instance.ExecuteRequest(nameof(GetLeistungstyps), 
                client => client.GetLeistungstyps());
        }

        public Task<IEnumerable<LeistungstypDto>> GetLeistungstypsAsync(CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetLeistungstypsAsync), 
                client => client.GetLeistungstypsAsync(), cancellationToken);
        }

        /// <summary>
        /// Like SavePersonalkategories, the sequence is passed on as given. Any validation happens
        /// beyond this wrapper.
        /// </summary>
        public void SaveLeistungstyps(IEnumerable<LeistungstypDto> leistungstyps)
        {
            Service.Instance.ExecuteRequest(nameof(SaveLeistungstyps), 
                client => client.SaveLeistungstyps(leistungstyps));
        }

        /// <summary>
        /// This is the last Async twin and follows the same pattern as all the others: the list
        /// goes to the client call, and the token stays with ExecuteRequestAsync.
        /// </summary>
        public Task SaveLeistungstypsAsync(IEnumerable<LeistungstypDto> leistungstyps, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(SaveLeistungstypsAsync), 
                client => client.SaveLeistungstypsAsync(leistungstyps), cancellationToken);
        }
    }
}
