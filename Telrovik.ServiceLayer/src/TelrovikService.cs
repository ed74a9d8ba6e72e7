/*
 * Exposes the service operations the client calls and hands each one, almost always in one
 * expression, to a singleton manager of the business layer, so the class holds no state of its
 * own. Each call gets a fresh instance, and the attached behavior wraps every operation in an
 * invoker that calls AfterInvokeOperation by name once the operation has run. That hook is the
 * only place where this class acts beyond forwarding: it clears the person cache after edits to
 * people or groups. Import operations take a basis type and are routed to one of three import
 * managers. Operations returning sequences turn them into lists before they leave the service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Serialize.Linq.Nodes;
using Telrovik.BusinessLogicLayer.Authentication;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.BusinessLogicLayer.Buchungen.Import;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Controlling.IBL;
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;
using Telrovik.BusinessLogicLayer.Controlling.Umlagen;
using Telrovik.BusinessLogicLayer.Permissions.AccessControlLists;
using Telrovik.BusinessLogicLayer.Reporting;
using Telrovik.BusinessLogicLayer.Staff;
using Telrovik.BusinessLogicLayer.SystemSettings;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Artikel;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.BusinessObjects.Import;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Repository;
using SteuerschlüsselDto = Telrovik.BusinessObjects.Rechnung.SteuerschlüsselDto;

namespace Telrovik.ServiceLayer
{
    /// <summary>
    /// TelrovikService.svc: the main service the client calls; each operation is a call into the
    /// business layer's managers. The operations are split over TelrovikService.cs and
    /// TelrovikService.SecondHalf.cs in the order of <see cref="ITelrovikService"/>.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, IncludeExceptionDetailInFaults = true)]
    [TelrovikServiceBehavior]
    public partial class TelrovikService : ITelrovikService, IInvokeOperationInterceptor
    {
        /// <summary>
        /// The person cache of the repository is not expired on its own; operations that change
        /// people or groups reset it.
        /// </summary>
        public void AfterInvokeOperation(string operationName)
        {
            // The cases use nameof, so they match only while the dispatched operation name equals
            // the C# method name. Operations not listed fall through the switch and do nothing.
            switch (operationName)
            {
                case nameof(SavePerson):
                case nameof(DeletePerson):
                case nameof(SaveGroup):
                case nameof(DeleteGroup):
                    // The reset runs after the change, so the next read of people or groups loads
                    // them again instead of serving the state from before the edit.
                    PersonProvider.Reset();
                    break;
            }
        }

        /// <summary>
        /// Selects which import manager, and so which import list, the import operations work on.
        /// Ist, Plan and Forecast each have their own singleton, so, for example,
        /// ClearImportList(Plan) leaves the Ist list untouched.
        /// </summary>
        private static IImportManager GetImportManager(BasisDto.BasisType basisType)
        {
            switch (basisType)
            {
                case BasisDto.BasisType.Ist:
                    return IstbuchungImportManager.Instance;
                case BasisDto.BasisType.Plan:
                    return PlanbuchungImportManager.Instance;
                case BasisDto.BasisType.Forecast:
                    return ForecastbuchungImportManager.Instance;
                default:
                    // Any other value, including an integer cast to the enum that names no member,
                    // throws before any manager is touched.
                    throw new ArgumentOutOfRangeException(nameof(basisType));
            }
        }

        public void ApplyPlanbuchungenOfPreviousYear(int targetYear, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, KostenartListDto kostenart, ProjektListBaseDto projekt, bool withKTrProj, bool setKTrToNullWhenForbidden)
            => BuchungManager.Instance.ApplyPlanbuchungenOfPreviousYear(targetYear, kostenstelle, kostenträger, kostenart, projekt, withKTrProj, setKTrToNullWhenForbidden);

        /// <summary>
        /// ToList runs a deferred query here, inside the operation, so the reply carries a concrete
        /// list rather than a sequence that would only be enumerated while it is serialized. The
        /// other ToList calls below do the same.
        /// </summary>
        public IEnumerable<PlanbuchungDto> GetNonTransferablePlanbuchungenOfPreviousYear(int targetYear, KostenartListDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt, bool withKTrProj)
            => BuchungManager.Instance.GetNonTransferablePlanbuchungenOfPreviousYear(targetYear, kostenart, kostenstelle, kostenträger, projekt, withKTrProj).ToList();

        /// <summary>
        /// The ids, the target account, cost centre, cost unit and project, and the period are all
        /// passed through unchanged. The three nullable ids let the call leave those assignments
        /// empty.
        /// </summary>
        public void ApplyBuchungen(bool fromForecast, bool toForecast, IEnumerable<int> buchungIds, int kostenartId, int? kostenstelleId, int? kostenträgerId, int? projektId, DateTime zeitraumVon, DateTime zeitraumBis)
            => BuchungManager.Instance.ApplyBuchungen(fromForecast, toForecast, buchungIds, kostenartId, kostenstelleId, kostenträgerId, projektId, zeitraumVon, zeitraumBis);

        /// <summary>
        /// Takes only the target basis. Which opening balances it applies and from where is decided
        /// by the manager.
        /// </summary>
        public void ApplyAnfangsbestände(BasisDto target) => BuchungManager.Instance.ApplyAnfangsbestände(target);

        public IEnumerable<PlanungsbuchungDto> GetBuchungen(KostenartListDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt)
            => BuchungManager.Instance.GetBuchungen(kostenart, kostenstelle, kostenträger, projekt).ToList();

        /// <summary>
        /// Paired with CopyBuchungen below, which takes the same from and to bases. The flag there
        /// decides what is done with cost units that may not be used.
        /// </summary>
        public IEnumerable<PlanungsbuchungDto> GetNonTransferableBuchungen(BasisDto from, BasisDto to) => BuchungManager.Instance.GetNonTransferableBuchungen(from, to).ToList();

        public void CopyBuchungen(BasisDto from, BasisDto to, bool setKTrToNullWhenForbidden) => BuchungManager.Instance.CopyBuchungen(from, to, setKTrToNullWhenForbidden);

        /// <summary>
        /// The Kostenart, Kostenstelle and Kostenträger groups below follow one pattern. First
        /// comes a preview list, optionally with deleted items. Then an editor DTO by id, an empty
        /// editor under a given parent, a save returning an int, and a delete by id.
        /// </summary>
        public ListDto<KostenartPreviewBaseDto> GetKostenartPreviewList(bool showDeletedItems) => BusinessBaseObjectManager.Instance.GetKostenartPreviewList(showDeletedItems);

        public KostenartEditorDto GetKostenart(int id) => BusinessBaseObjectManager.Instance.GetKostenart(id);

        /// <summary>
        /// The service name says Empty while the manager method says New. The parent and the
        /// isConcreteType flag are handed on as they are.
        /// </summary>
        public KostenartEditorDto GetEmptyKostenart(KontengruppeListDto parent, bool isConcreteType) => BusinessBaseObjectManager.Instance.GetNewKostenart(parent, isConcreteType);

        public int SaveKostenart(KostenartBaseDto kostenartDto) => BusinessBaseObjectManager.Instance.SaveKostenart(kostenartDto);

        public void DeleteKostenart(int kostenartId) => BusinessBaseObjectManager.Instance.DeleteKostenart(kostenartId);

        public ListDto<KostenstellePreviewBaseDto> GetKostenstellePreviewList(bool showDeletedItems) => BusinessBaseObjectManager.Instance.GetKostenstellePreviewList(showDeletedItems);

        public KostenstelleEditorDto GetKostenstelle(int id) => BusinessBaseObjectManager.Instance.GetKostenstelle(id);

        public KostenstelleEditorDto GetEmptyKostenstelle(GeschäftsbereichListDto parent, bool isConcreteType) => BusinessBaseObjectManager.Instance.GetNewKostenstelle(parent, isConcreteType);

        public int SaveKostenstelle(KostenstelleBaseDto kostenstelleDto) => BusinessBaseObjectManager.Instance.SaveKostenstelle(kostenstelleDto);

        public void DeleteKostenstelle(int kostenstelleId) => BusinessBaseObjectManager.Instance.DeleteKostenstelle(kostenstelleId);

        public ListDto<KostenträgerPreviewBaseDto> GetKostenträgerPreviewList(bool showDeletedItems) => BusinessBaseObjectManager.Instance.GetKostenträgerPreviewList(showDeletedItems);

        public KostenträgerEditorDto GetKostenträger(int id) => BusinessBaseObjectManager.Instance.GetKostenträger(id);

        public KostenträgerEditorDto GetEmptyKostenträger(GeschäftsfeldListDto parent, bool isConcreteType) => BusinessBaseObjectManager.Instance.GetNewKostenträger(parent, isConcreteType);

        public int SaveKostenträger(KostenträgerBaseDto kostenträgerDto) => BusinessBaseObjectManager.Instance.SaveKostenträger(kostenträgerDto);

        public void DeleteKostenträger(int kostenträgerId) => BusinessBaseObjectManager.Instance.DeleteKostenträger(kostenträgerId);

        /// <summary>
        /// The person id and the basis are passed to the capacity manager, not to the base-object
        /// manager, even though the result is a base-objects DTO.
        /// </summary>
        public BaseObjectsDto GetKapazitätBaseObjects(int personId, BasisDto basis) => PersonalkapazitätManager.Instance.GetKapazitätBaseObjects(personId, basis);

        /// <summary>
        /// Permissions can be read and saved per person or per group. The save methods replace what
        /// the manager stores for that id with the given permissions.
        /// </summary>
        public PermissionedObjectsDto GetPermissionedObjectsForPerson(int personId) => AccessControlListManager.Instance.GetPermissionedObjectsForPerson(personId);

        public PermissionedObjectsDto GetPermissionedObjectsForGroup(int groupId) => AccessControlListManager.Instance.GetPermissionedObjectsForGroup(groupId);

        public void SavePermissionedObjectsForPerson(IEnumerable<PersonPermissionDto> permissions, int personId) => AccessControlListManager.Instance.SavePermissionedObjectsForPerson(permissions, personId);

        public void SavePermissionedObjectsForGroup(IEnumerable<GroupPermissionDto> permissions, int groupId) => AccessControlListManager.Instance.SavePermissionedObjectsForGroup(permissions, groupId);

        /// <summary>
        /// Both ends of the period are nullable and passed on as they are, so a null bound is
        /// interpreted by the manager.
        /// </summary>
        public IEnumerable<ObjectWithHistorizedPermissions> GetHistorizedPermissions(int personId, DateTime? from, DateTime? until) => AccessControlListManager.Instance.GetHistorizedPermissions(personId, from, until).ToList();

        /// <summary>
        /// SavePlanbuchung, SaveForecast and SaveIstbuchung all call BuchungManager.Save. The
        /// compiler picks the overload from the static DTO type, so each service method always
        /// reaches its own overload.
        /// </summary>
        public int SavePlanbuchung(PlanbuchungDto planbuchungPreviewDto) => BuchungManager.Instance.Save(planbuchungPreviewDto);

        public void DeleteForecastbuchung(int buchungId, string description) => BuchungManager.Instance.DeleteForecastbuchung(buchungId, description);

        public int SaveForecast(ForecastbuchungDto forecastPreviewDto) => BuchungManager.Instance.Save(forecastPreviewDto);

        /// <summary>
        /// Plan and forecast deletions take a description string, while DeleteIstbuchung below
        /// takes only the id.
        /// </summary>
        public void DeletePlanbuchung(int buchungId, string description) => BuchungManager.Instance.DeletePlanbuchung(buchungId, description);

        public int SaveIstbuchung(IstbuchungDto istbuchungPreviewDto) => BuchungManager.Instance.Save(istbuchungPreviewDto);

        public void DeleteIstbuchung(int buchungId) => BuchungManager.Instance.DeleteIstbuchung(buchungId);

        /// <summary>
        /// The filter arrives as a Serialize.Linq ExpressionNode, a serialized expression tree. It
        /// is passed on without being turned back into an expression here.
        /// </summary>
        public Dictionary<BusinessBaseObjectListDto, int> GetCounts(BasisDto basis, BusinessBaseControllingGroupType groupType, ExpressionNode expression) => BuchungManager.Instance.GetCounts(basis, groupType, expression);

        /// <summary>
        /// Sums are grouped by two group types, a then b, over the month range fromMonth to
        /// untilMonth. Unlike GetKapazitätenSums, these bounds are not nullable.
        /// </summary>
        public ControllingValueCollection GetSums(BasisDto basis, BusinessBaseControllingGroupType aGroupType, BusinessBaseControllingGroupType bGroupType, int fromMonth, int untilMonth, ExpressionNode filter)
            => BuchungManager.Instance.GetSums(basis, aGroupType, bGroupType, fromMonth, untilMonth, filter);

        /// <summary>
        /// The argument order differs from the manager's GetSums in this call: the group type comes
        /// before the basis.
        /// </summary>
        public ControllingValueCollection GetKapazitätenSums(BusinessBaseControllingGroupType groupType, BasisDto basis, ExpressionNode filter, int? fromMonth, int? untilMonth, bool withKategorieVerteilung)
            => PersonalkapazitätManager.Instance.GetSums(groupType, basis, filter, fromMonth, untilMonth, withKategorieVerteilung);

        public IEnumerable<KapazitätDto> GetKapazitäten(BasisDto basis, ExpressionNode filter, int? fromMonth, int? untilMonth, bool withKategorieVerteilung)
            => PersonalkapazitätManager.Instance.GetKapazitäten(basis, filter, fromMonth, untilMonth, withKategorieVerteilung).ToList();

        /// <summary>
        /// Returns one entry per requested basis. The flag decides whether comments on
        /// balance-sheet items are included.
        /// </summary>
        public Dictionary<BasisDto, IEnumerable<PlankommentarDto>> GetKommentare(IEnumerable<BasisDto> basen, bool includeBilanzpositionKommentare) => BuchungManager.Instance.GetKommentare(basen, includeBilanzpositionKommentare);

        public Dictionary<BasisDto, IEnumerable<ControllingColumnValue>> GetSteigerungColumnValues(IEnumerable<BasisDto> basen) => BuchungManager.Instance.GetSteigerungColumnValues(basen);

        public void SaveSteigerung(SteigerungDto steigerungDto) => BuchungManager.Instance.SaveSteigerung(steigerungDto);

        public SteigerungDto GetSteigerung(int kostenartId, int wirtschaftsjahr) => BuchungManager.Instance.GetSteigerung(kostenartId, wirtschaftsjahr);

        /// <summary>
        /// The Planstand operations list, save, set and name targets. SavePlanstand returns an int,
        /// while SetPlanstand returns nothing.
        /// </summary>
        public ListDto<PlanstandDto> GetPlanstandList() => BuchungManager.Instance.GetPlanstandList();

        public int SavePlanstand(PlanstandDto dto) => BuchungManager.Instance.SavePlanstand(dto);

        public void SetPlanstand(PlanstandDto planstandDto) => BuchungManager.Instance.SetPlanstand(planstandDto);

        public IEnumerable<BasisDto> GetPlanstandTargets() => BuchungManager.Instance.GetPlanstandTargets().ToList();

        public void SavePlankommentar(PlankommentarDto plankommentarDto) => BuchungManager.Instance.SavePlankommentar(plankommentarDto);

        public void DeletePlankommentar(BusinessBaseObjectListDto businessBaseObjectListDto, BasisDto basisDto) => BuchungManager.Instance.DeletePlankommentar(businessBaseObjectListDto, basisDto);

        /// <summary>
        /// This and the next four operations all use the basis type only to pick the manager
        /// through GetImportManager.
        /// </summary>
        public ImportbuchungListDto GetImportbuchungList(bool showErrorsOnly, BasisDto.BasisType basisType) => GetImportManager(basisType).GetList(showErrorsOnly);

        public int SaveImportbuchung(ImportbuchungDto dto, BasisDto.BasisType basisType) => GetImportManager(basisType).Save(dto);

        public void DeleteImportbuchungen(IEnumerable<int> ids, BasisDto.BasisType basisType) => GetImportManager(basisType).Delete(ids);

        public void ClearImportList(BasisDto.BasisType basisType) => GetImportManager(basisType).ClearImportList();

        public void AddImportbuchungen(IEnumerable<ImportbuchungDto> importbuchungen, BasisDto.BasisType basisType) => GetImportManager(basisType).Add(importbuchungen);

        /// <summary>
        /// Always reads through the Ist import manager, whatever basis a later write uses. It
        /// passes only the parser name and the raw data from the upload.
        /// </summary>
        public void ReadImport(ImportUpload importData) => IstbuchungImportManager.Instance.ReadImport(importData.ParserName, importData.Data);

        /// <summary>
        /// Starts writing and returns at once; the client watches IsImportActive.
        /// </summary>
        public void WriteImport(BasisDto.BasisType basisType) => GetImportManager(basisType).WriteImportAsync();

        /// <summary>
        /// A property read on the selected manager, evaluated at the moment of the call.
        /// </summary>
        public bool AreAllImportbuchungenValid(BasisDto.BasisType basisType) => GetImportManager(basisType).AreAllImportbuchungenValid;

        /// <summary>
        /// Because WriteImport returns before the write finishes, a caller polling this flag sees
        /// true while the selected manager is still writing.
        /// </summary>
        public bool IsImportActive(BasisDto.BasisType basisType) => GetImportManager(basisType).IsImportActive;

        /// <summary>
        /// The timeout is handed to the Ist import manager unchanged. Parser state is only ever
        /// asked of that manager.
        /// </summary>
        public bool IsParserActive(int timeout) => IstbuchungImportManager.Instance.IsParserActive(timeout);

        /// <summary>
        /// Comes from a static method of TelrovikAgentsService, not from an import manager.
        /// </summary>
        public IEnumerable<ImportParserInfo> GetImportParserInfos() => TelrovikAgentsService.CreateImportParserInfos();

        public IEnumerable<ImportRule> GetImportRules() => ImportRuleManager.Instance.GetRules().ToList();

        public void SaveImportRules(IEnumerable<ImportRule> rules) => ImportRuleManager.Instance.SaveRules(rules);

        public DateTime? GetLastImportDate() => IstbuchungImportManager.Instance.GetLastImportDate();

        /// <summary>
        /// Takes the same kind of serialized filter as GetCounts, plus a count and a flag to leave
        /// deleted bookings out.
        /// </summary>
        public BuchungSucheListDto SearchBuchungen(ExpressionNode expression, int count, bool excludeDeletedItems) => BuchungSucheManager.Instance.SearchBuchungen(expression, count, excludeDeletedItems);

        public IEnumerable<ReportDto> GetStandaloneReports() => ReportManager.Instance.GetStandaloneReports().ToList();

        /// <summary>
        /// The report is returned as a Stream built by the report manager from the name, format and
        /// parameters.
        /// </summary>
        public Stream GetReportWithParameters(string reportName, ReportExportFormatType format, ReportParameterDto[] parameters)
            => ReportManager.Instance.GetReportWithParameters(reportName, format, parameters);

        /// <summary>
        /// Like GetReportWithParameters, but also passes the object the report is run for.
        /// </summary>
        public Stream GetReportForObjectWithParameters(string reportName, ReportExportFormatType format, ReportParameterDto[] parameters, Dto currentObject)
            => ReportManager.Instance.GetReportForObjectWithParameters(reportName, format, parameters, currentObject);

        public void SaveAccessControlList(AccessControlListDto aclDto, Dto baseDto) => AccessControlListManager.Instance.SaveAccessControlList(aclDto, baseDto);

        public AccessControlListDto GetAccessControlList(Dto dto) => AccessControlListManager.Instance.GetAccessControlList(dto);

        public IEnumerable<PersonalkategorieDto> GetPersonalkategories() => StaffManager.Instance.GetPersonalkategories().ToList();

        public void SavePersonalkategories(IEnumerable<PersonalkategorieDto> personalkategorien) => StaffManager.Instance.SavePersonalkategories(personalkategorien);

        public IEnumerable<LeistungstypDto> GetLeistungstyps() => LeistungstypManager.Instance.GetLeistungstyps().ToList();

        public void SaveLeistungstyps(IEnumerable<LeistungstypDto> leistungstyps) => LeistungstypManager.Instance.SaveLeistungstyps(leistungstyps);

        /// <summary>
        /// Reads the Steuerschlüssels property of the manager, while GetAllSteuerschlüssels calls a
        /// separate method. The two are kept apart here and may return different sets.
        /// </summary>
        public IEnumerable<SteuerschlüsselDto> GetSteuerschlüssels() => SteuerschlüsselManager.Instance.Steuerschlüssels.ToList();

        public IEnumerable<SteuerschlüsselDto> GetAllSteuerschlüssels() => SteuerschlüsselManager.Instance.GetAllSteuerschlüssels().ToList();

        public void SaveSteuerschlüssels(IEnumerable<SteuerschlüsselDto> steuerschlüssels) => SteuerschlüsselManager.Instance.SaveSteuerschlüssels(steuerschlüssels);

        public ArtikelstammListDto GetArtikelList(int? kostenartId, int? kostenstelleId, int? kostenträgerId, bool showDeletedItems) => ArtikelManager.Instance.GetList(kostenartId, kostenstelleId, kostenträgerId, showDeletedItems);

        public int SaveArtikel(ArtikelDto artikel) => ArtikelManager.Instance.Save(artikel);

        public void DeleteArtikel(int artikelId) => ArtikelManager.Instance.Delete(artikelId);

        public VerteilungsschlüsselPreviewListDto GetVerteilungsschlüssel(BasisDto basis) => UmlagenManager.Instance.GetVerteilungsschlüssel(basis);

        /// <summary>
        /// A schlüssel is identified by id together with its type. The same pair is needed to
        /// delete it.
        /// </summary>
        public VerteilungsschlüsselEditorDto GetSingleVerteilungsschlüssel(int schlüsselId, VerteilungsschlüsselType type) => UmlagenManager.Instance.GetSingleVerteilungsschlüssel(schlüsselId, type);

        public void DeleteVerteilungsschlüssel(int schlüsselId, VerteilungsschlüsselType type) => UmlagenManager.Instance.DeleteVerteilungsschlüssel(schlüsselId, type);

        public int SaveVerteilungsschlüssel(VerteilungsschlüsselDto verteilungsschlüssel) => UmlagenManager.Instance.SaveVerteilungsschlüssel(verteilungsschlüssel);

        public IEnumerable<BasisDto> GetAvailableBasis(VerteilungsschlüsselType type) => UmlagenManager.Instance.GetAvailableBasis(type);

        public UmlagePreviewListDto GetUmlagen(BasisDto basis, bool showDeletedItems) => UmlagenManager.Instance.GetUmlagen(basis, showDeletedItems);

        public UmlageEditorDto GetUmlage(UmlagePreviewDto umlage) => UmlagenManager.Instance.GetUmlage(umlage);

        public int SaveUmlage(UmlageDto umlage) => UmlagenManager.Instance.SaveUmlage(umlage);

        public void DeleteUmlage(UmlagePreviewDto umlage) => UmlagenManager.Instance.DeleteUmlage(umlage);

        /// <summary>
        /// Takes a second basis for capacities. StartUmlageCalculation takes the same pair plus a
        /// Hochrechnung.
        /// </summary>
        public UmlageCheckResult CheckUmlagenForErrors(BasisDto basis, BasisDto kapazitätenBasis) => UmlagenManager.Instance.CheckUmlagenForErrors(basis, kapazitätenBasis);

        /// <summary>
        /// Returns once the manager call returns. Progress is read through
        /// GetUmlageCalculationStatus.
        /// </summary>
        public void StartUmlageCalculation(BasisDto basis, Hochrechnung hochrechnung, BasisDto kapazitätenbasis) => UmlagenManager.Instance.StartUmlageCalculation(basis, hochrechnung, kapazitätenbasis);

        public KostenstellenSummeListDto GetNichtUmverteilteKostenstellen(BasisDto basis) => UmlagenManager.Instance.GetNichtUmverteilteKostenstellen(basis);

        public UmlageCalculationStatus GetUmlageCalculationStatus() => UmlagenManager.Instance.GetCalculationStatus();

        public bool IsPersonResponsibleOrSubstitute(int personId) => BusinessBaseObjectManager.Instance.IsPersonResponsibleOrSubstitute(personId);

        public SystemSettingsDto GetSettings() => SettingsManager.Instance.GetSettings();

        public void SaveSettings(SystemSettingsDto settings) => SettingsManager.Instance.SaveSettings(settings);

        /// <summary>
        /// Sets a redirection so the caller is treated as the given person. RemoveIsLoggedInAs
        /// removes it again, and GetLoginableUsers lists the candidates.
        /// </summary>
        public void SetIsLoggedInAs(PersonListDto person) => PersonManager.Instance.CreateRedirection(person);

        public void RemoveIsLoggedInAs() => PersonManager.Instance.RemoveRedirection();

        public IEnumerable<PersonListDto> GetLoginableUsers() => PersonManager.Instance.GetUsersWithLogin();

        /// <summary>
        /// Returns the stream held by ReportCreator.ReportLogo as it is.
        /// </summary>
        public MemoryStream GetLogo() => Telrovik.Reporting.ReportCreator.ReportLogo;

        /// <summary>
        /// Moves the object under a new parent by changing its parent id. The target parent is read
        /// from the DTO by the manager.
        /// </summary>
        public void Relocate(Dto dto) => BusinessBaseObjectManager.Instance.ChangeParentId(dto);

        /// <summary>
        /// The list comes from the Umverteilung manager. The flag decides whether deleted
        /// Verteilungsarten are included.
        /// </summary>
        public VerteilungsartList GetVerteilungsartList(bool showDeletedItems) => UmverteilungManager.Instance.GetVerteilungsartList(showDeletedItems);
    }
}
