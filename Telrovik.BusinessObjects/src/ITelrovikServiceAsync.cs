/*
 * Declares the Task-based client contract for the Telrovik WCF service. It covers controlling
 * bookings (Planbuchung, Forecastbuchung, Istbuchung), master data such as Kostenart,
 * Kostenstelle, Kostenträger, Projekt, Bilanzposition and Finanzposition, permissions, imports,
 * reports, Umlagen, Rechnung review steps, tasks and attachments, people and Kapazitäten. The
 * contract name is set to ITelrovikService, so a channel typed on this interface addresses the
 * same contract as the synchronous one, and each awaited call is one request that completes with
 * the reply or throws on a fault. Arguments and results cross the wire by value, so changes the
 * service makes to a passed DTO never reach the caller's instance. Polymorphic arguments such as
 * Dto, BasisDto or ExpressionNode deserialize only as types that ServiceKnownTypes.GetKnownTypes
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using Serialize.Linq.Nodes;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.BusinessObjects.Editor;
using Telrovik.BusinessObjects.Import;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Rechnung.Eskalation;
using Telrovik.BusinessObjects.Rechnung.WorkflowDefinition;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects
{
    /// <summary>
    /// The client's view of <see cref="ITelrovikService"/>: every operation also as a Task-returning
    /// form. WCF pairs each XAsync with X, so both travel as the same operation.
    /// </summary>
    [ServiceContract(Name = nameof(ITelrovikService))]
    [ServiceKnownType(nameof(ServiceKnownTypes.GetKnownTypes), typeof(ServiceKnownTypes))]
    public interface ITelrovikServiceAsync : ITelrovikService
    {
        /// <summary>
        /// Takes a target year, one selection DTO for each of the four dimensions, and the two
        /// flags withKTrProj and setKTrToNullWhenForbidden. It returns nothing, so the caller
        /// learns that the call was rejected only through the exception raised when awaiting.
        /// </summary>
        [OperationContract]
        Task ApplyPlanbuchungenOfPreviousYearAsync(int targetYear, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, KostenartListDto kostenart, ProjektListBaseDto projekt, bool withKTrProj, bool setKTrToNullWhenForbidden);

        /// <summary>
        /// Takes the same filters as ApplyPlanbuchungenOfPreviousYearAsync in a different order,
        /// with kostenart first here and kostenstelle first there, so positional arguments must not
        /// be copied between the two calls. This call also lacks setKTrToNullWhenForbidden.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<PlanbuchungDto>> GetNonTransferablePlanbuchungenOfPreviousYearAsync(int targetYear, KostenartListDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt, bool withKTrProj);

        /// <summary>
        /// kostenartId is a plain int while the Kostenstelle, Kostenträger and Projekt ids are
        /// int?, so only the Kostenart cannot be passed as null. The bookings are named by id in
        /// buchungIds, and the period is given as the two DateTime values zeitraumVon and
        /// zeitraumBis.
        /// </summary>
        [OperationContract]
        Task ApplyBuchungenAsync(bool fromForecast, bool toForecast, IEnumerable<int> buchungIds, int kostenartId, int? kostenstelleId, int? kostenträgerId, int? projektId, DateTime zeitraumVon, DateTime zeitraumBis);

        /// <summary>
        /// Only the target BasisDto is passed; no source basis appears in the signature.
        /// </summary>
        [OperationContract]
        Task ApplyAnfangsbeständeAsync(BasisDto target);

        /// <summary>
        /// Unlike the previous-year operations, this filter set carries no year or period argument.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<PlanungsbuchungDto>> GetBuchungenAsync(KostenartListDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt);

        /// <summary>
        /// GetNonTransferableBuchungenAsync and CopyBuchungenAsync take the same from/to pair of
        /// BasisDto. Only the copy adds setKTrToNullWhenForbidden, the same flag
        /// ApplyPlanbuchungenOfPreviousYearAsync takes.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<PlanungsbuchungDto>> GetNonTransferableBuchungenAsync(BasisDto from, BasisDto to);

        [OperationContract]
        Task CopyBuchungenAsync(BasisDto from, BasisDto to, bool setKTrToNullWhenForbidden);

        /// <summary>
        /// Kostenart, Kostenstelle, Kostenträger, Projekt, Bilanzposition and Finanzposition all
        /// follow one pattern: a preview list filtered by showDeletedItems, an editor DTO fetched
        /// by id, an empty editor DTO placed under a parent list DTO, a save that returns an int,
        /// and a delete by int id.
        /// </summary>
        [OperationContract]
        Task<ListDto<KostenartPreviewBaseDto>> GetKostenartPreviewListAsync(bool showDeletedItems);

        [OperationContract]
        Task<KostenartEditorDto> GetKostenartAsync(int id);

        /// <summary>
        /// The parent here is a KontengruppeListDto. The other families use
        /// GeschäftsbereichListDto, GeschäftsfeldListDto, ClusterListDto and the Bilanz ebene list
        /// DTOs, and each passes isConcreteType straight through.
        /// </summary>
        [OperationContract]
        Task<KostenartEditorDto> GetEmptyKostenartAsync(KontengruppeListDto parent, bool isConcreteType);

        /// <summary>
        /// The argument is typed as the base DTO, so any subtype sent here must be among the known
        /// types, or serialization throws before the request leaves. Only the int comes back, so a
        /// caller that needs the saved state must fetch it again.
        /// </summary>
        [OperationContract]
        Task<int> SaveKostenartAsync(KostenartBaseDto kostenartDto);

        [OperationContract]
        Task DeleteKostenartAsync(int kostenartId);

        [OperationContract]
        Task<ListDto<KostenstellePreviewBaseDto>> GetKostenstellePreviewListAsync(bool showDeletedItems);

        [OperationContract]
        Task<KostenstelleEditorDto> GetKostenstelleAsync(int id);

        [OperationContract]
        Task<KostenstelleEditorDto> GetEmptyKostenstelleAsync(GeschäftsbereichListDto parent, bool isConcreteType);

        /// <summary>
        /// Same shape as SaveKostenartAsync: a base DTO goes in and only an int comes back.
        /// </summary>
        [OperationContract]
        Task<int> SaveKostenstelleAsync(KostenstelleBaseDto kostenstelleDto);

        [OperationContract]
        Task DeleteKostenstelleAsync(int kostenstelleId);

        [OperationContract]
        Task<ListDto<KostenträgerPreviewBaseDto>> GetKostenträgerPreviewListAsync(bool showDeletedItems);

        [OperationContract]
        Task<KostenträgerEditorDto> GetKostenträgerAsync(int id);

        [OperationContract]
        Task<KostenträgerEditorDto> GetEmptyKostenträgerAsync(GeschäftsfeldListDto parent, bool isConcreteType);

        [OperationContract]
        Task<int> SaveKostenträgerAsync(KostenträgerBaseDto kostenträgerDto);

        [OperationContract]
        Task DeleteKostenträgerAsync(int kostenträgerId);

        /// <summary>
        /// Takes a person id and a BasisDto, both written with fully qualified type names, and
        /// returns a BaseObjectsDto.
        /// </summary>
        [OperationContract]
        Task<Telrovik.BusinessObjects.Business.BaseObjectsDto> GetKapazitätBaseObjectsAsync(int personId, Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto basis);

        /// <summary>
        /// Person and group permissions use separate element types, PersonPermissionDto and
        /// GroupPermissionDto, but both reads return the same PermissionedObjectsDto.
        /// </summary>
        [OperationContract]
        Task<PermissionedObjectsDto> GetPermissionedObjectsForPersonAsync(int personId);

        [OperationContract]
        Task<PermissionedObjectsDto> GetPermissionedObjectsForGroupAsync(int groupId);

        /// <summary>
        /// In both save operations the collection comes first and the owner id comes last.
        /// </summary>
        [OperationContract]
        Task SavePermissionedObjectsForPersonAsync(IEnumerable<PersonPermissionDto> permissions, int personId);

        [OperationContract]
        Task SavePermissionedObjectsForGroupAsync(IEnumerable<GroupPermissionDto> permissions, int groupId);

        /// <summary>
        /// from and until are DateTime?, so either bound of the history query may be passed as
        /// null.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<ObjectWithHistorizedPermissions>> GetHistorizedPermissionsAsync(int personId, DateTime? from, DateTime? until);

        /// <summary>
        /// Plan, Forecast and Ist saves each return an int and take their own DTO type, not a
        /// shared base.
        /// </summary>
        [OperationContract]
        Task<int> SavePlanbuchungAsync(PlanbuchungDto planbuchungPreviewDto);

        /// <summary>
        /// Forecast and Plan deletions send a description string along with the id, while
        /// DeleteIstbuchungAsync takes only the id.
        /// </summary>
        [OperationContract]
        Task DeleteForecastbuchungAsync(int buchungId, string description);

        [OperationContract]
        Task<int> SaveForecastAsync(ForecastbuchungDto forecastPreviewDto);

        [OperationContract]
        Task DeletePlanbuchungAsync(int buchungId, string description);

        [OperationContract]
        Task<int> SaveIstbuchungAsync(IstbuchungDto istbuchungPreviewDto);

        [OperationContract]
        Task DeleteIstbuchungAsync(int buchungId);

        /// <summary>
        /// ExpressionNode is the Serialize.Linq form of a LINQ expression tree, which lets the
        /// client send a filter predicate as data. The result maps each BusinessBaseObjectListDto
        /// to an int, and a lookup with a key built on the client finds an entry only if that
        /// type's Equals and GetHashCode compare by value.
        /// </summary>
        [OperationContract]
        Task<Dictionary<BusinessBaseObjectListDto, int>> GetCountsAsync(BasisDto basis, BusinessBaseControllingGroupType groupType, ExpressionNode expression);

        /// <summary>
        /// Groups by two BusinessBaseControllingGroupType values, aGroupType and bGroupType, over a
        /// month range given as the plain ints fromMonth and untilMonth, with an ExpressionNode
        /// filter.
        /// </summary>
        [OperationContract]
        Task<ControllingValueCollection> GetSumsAsync(BasisDto basis, BusinessBaseControllingGroupType aGroupType, BusinessBaseControllingGroupType bGroupType, int fromMonth, int untilMonth, ExpressionNode filter);

        /// <summary>
        /// Here the month bounds are int? and the group type comes before the basis, so both the
        /// argument order and nullability differ from GetSumsAsync.
        /// </summary>
        [OperationContract]
        Task<ControllingValueCollection> GetKapazitätenSumsAsync(BusinessBaseControllingGroupType groupType, BasisDto basis, ExpressionNode filter, int? fromMonth, int? untilMonth, bool withKategorieVerteilung);

        /// <summary>
        /// Takes the same basis, filter, month bounds and withKategorieVerteilung as
        /// GetKapazitätenSumsAsync, minus the group type, and returns the individual KapazitätDto
        /// items instead of sums.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<KapazitätDto>> GetKapazitätenAsync(BasisDto basis, ExpressionNode filter, int? fromMonth, int? untilMonth, bool withKategorieVerteilung);

        /// <summary>
        /// Results are keyed by BasisDto, so a caller must either look them up with keys whose
        /// equality matches the deserialized ones or iterate the returned pairs.
        /// </summary>
        [OperationContract]
        Task<Dictionary<BasisDto, IEnumerable<PlankommentarDto>>> GetKommentareAsync(IEnumerable<BasisDto> basen, bool includeBilanzpositionKommentare);

        /// <summary>
        /// Keyed by BasisDto like GetKommentareAsync, with the same lookup caveat.
        /// </summary>
        [OperationContract]
        Task<Dictionary<BasisDto, IEnumerable<ControllingColumnValue>>> GetSteigerungColumnValuesAsync(IEnumerable<BasisDto> basen);

        [OperationContract]
        Task SaveSteigerungAsync(SteigerungDto steigerungDto);

        /// <summary>
        /// A Steigerung is fetched by a Kostenart id and a wirtschaftsjahr, both plain ints; the
        /// save takes the whole SteigerungDto.
        /// </summary>
        [OperationContract]
        Task<SteigerungDto> GetSteigerungAsync(int kostenartId, int wirtschaftsjahr);

        [OperationContract]
        Task<ListDto<PlanstandDto>> GetPlanstandListAsync();

        /// <summary>
        /// SavePlanstandAsync returns an int while SetPlanstandAsync returns nothing, though both
        /// take a PlanstandDto.
        /// </summary>
        [OperationContract]
        Task<int> SavePlanstandAsync(PlanstandDto dto);

        [OperationContract]
        Task SetPlanstandAsync(PlanstandDto planstandDto);

        [OperationContract]
        Task<IEnumerable<BasisDto>> GetPlanstandTargetsAsync();

        /// <summary>
        /// The delete identifies a Plankommentar by an object list DTO plus a BasisDto rather than
        /// by an id.
        /// </summary>
        [OperationContract]
        Task SavePlankommentarAsync(PlankommentarDto plankommentarDto);

        [OperationContract]
        Task DeletePlankommentarAsync(BusinessBaseObjectListDto businessBaseObjectListDto, BasisDto basisDto);

        /// <summary>
        /// Every list, save, delete, clear, add, write, validity and activity operation on import
        /// bookings takes a BasisDto.BasisType. It is the only argument that tells the service
        /// which import list is meant, so calls that belong together must pass the same value.
        /// </summary>
        [OperationContract]
        Task<ImportbuchungListDto> GetImportbuchungListAsync(bool showErrorsOnly, BasisDto.BasisType basisType);

        [OperationContract]
        Task<int> SaveImportbuchungAsync(ImportbuchungDto dto, BasisDto.BasisType basisType);

        /// <summary>
        /// Deletes by a collection of ids; AddImportbuchungenAsync sends whole DTOs instead.
        /// </summary>
        [OperationContract]
        Task DeleteImportbuchungenAsync(IEnumerable<int> ids, BasisDto.BasisType basisType);

        [OperationContract]
        Task ClearImportListAsync(BasisDto.BasisType basisType);

        [OperationContract]
        Task AddImportbuchungenAsync(IEnumerable<ImportbuchungDto> importbuchungen, BasisDto.BasisType basisType);

        /// <summary>
        /// ImportUpload is the only argument here; unlike its neighbours this call takes no
        /// BasisType.
        /// </summary>
        [OperationContract]
        Task ReadImportAsync(ImportUpload importData);

        [OperationContract]
        Task WriteImportAsync(BasisDto.BasisType basisType);

        /// <summary>
        /// Both checks return a bool per BasisType and change nothing through their signature.
        /// </summary>
        [OperationContract]
        Task<bool> AreAllImportbuchungenValidAsync(BasisDto.BasisType basisType);

        [OperationContract]
        Task<bool> IsImportActiveAsync(BasisDto.BasisType basisType);

        [OperationContract]
        Task<bool> IsParserActiveAsync(int timeout);

        /// <summary>
        /// Parser infos, import rules and the last import date take no arguments. The rules are
        /// saved back as a whole collection of ImportRule.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<ImportParserInfo>> GetImportParserInfosAsync();

        [OperationContract]
        Task<IEnumerable<ImportRule>> GetImportRulesAsync();

        [OperationContract]
        Task SaveImportRulesAsync(IEnumerable<ImportRule> rules);

        /// <summary>
        /// The DateTime result is nullable, so callers must handle null.
        /// </summary>
        [OperationContract]
        Task<DateTime?> GetLastImportDateAsync();

        /// <summary>
        /// count and excludeDeletedItems go along with the ExpressionNode filter. The flag is named
        /// excludeDeletedItems rather than the showDeletedItems used by the list operations, so a
        /// value carried from one to the other should be checked for its sense.
        /// </summary>
        [OperationContract]
        Task<BuchungSucheListDto> SearchBuchungenAsync(ExpressionNode expression, int count, bool excludeDeletedItems);

        [OperationContract]
        Task<IEnumerable<ReportDto>> GetStandaloneReportsAsync();

        /// <summary>
        /// Reports come back as a Stream that WCF reads from the reply message body, so the caller
        /// should read it through and dispose it. The parameters travel as a ReportParameterDto
        /// array.
        /// </summary>
        [OperationContract]
        Task<Stream> GetReportWithParametersAsync(string reportName, ReportExportFormatType format, ReportParameterDto[] parameters);

        /// <summary>
        /// Same as GetReportWithParametersAsync plus the Dto the report is about, which must be a
        /// type the serializer knows.
        /// </summary>
        [OperationContract]
        Task<Stream> GetReportForObjectWithParametersAsync(string reportName, ReportExportFormatType format, ReportParameterDto[] parameters, Dto currentObject);

        /// <summary>
        /// The ACL comes first and its owning Dto second, while GetAccessControlListAsync takes
        /// only the Dto.
        /// </summary>
        [OperationContract]
        Task SaveAccessControlListAsync(AccessControlListDto aclDto, Dto baseDto);

        [OperationContract]
        Task<AccessControlListDto> GetAccessControlListAsync(Dto dto);

        /// <summary>
        /// Personalkategorie and Leistungstyp are read as whole collections and saved back as whole
        /// collections, with no ids.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<PersonalkategorieDto>> GetPersonalkategoriesAsync();

        [OperationContract]
        Task SavePersonalkategoriesAsync(IEnumerable<PersonalkategorieDto> personalkategorien);

        [OperationContract]
        Task<IEnumerable<LeistungstypDto>> GetLeistungstypsAsync();

        [OperationContract]
        Task SaveLeistungstypsAsync(IEnumerable<LeistungstypDto> leistungstyps);

        /// <summary>
        /// GetSteuerschlüsselsAsync and GetAllSteuerschlüsselsAsync return the same DTO type;
        /// GetTagsAsync and GetAllTagsAsync form the same kind of pair.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<Rechnung.SteuerschlüsselDto>> GetSteuerschlüsselsAsync();

        [OperationContract]
        Task<IEnumerable<Rechnung.SteuerschlüsselDto>> GetAllSteuerschlüsselsAsync();

        [OperationContract]
        Task SaveSteuerschlüsselsAsync(IEnumerable<Rechnung.SteuerschlüsselDto> steuerschlüssels);

        /// <summary>
        /// The three dimension ids are int?, so each may be passed as null, while showDeletedItems
        /// is a plain bool.
        /// </summary>
        [OperationContract]
        Task<Controlling.Finanzcontrolling.Artikel.ArtikelstammListDto> GetArtikelListAsync(int? kostenartId, int? kostenstelleId, int? kostenträgerId, bool showDeletedItems);

        [OperationContract]
        Task<int> SaveArtikelAsync(Controlling.Finanzcontrolling.Artikel.ArtikelDto artikel);

        [OperationContract]
        Task DeleteArtikelAsync(int artikelId);

        [OperationContract]
        Task<Controlling.Umlagen.VerteilungsschlüsselPreviewListDto> GetVerteilungsschlüsselAsync(Controlling.Finanzcontrolling.BasisDto basis);

        /// <summary>
        /// Get and delete need both the id and the VerteilungsschlüsselType, so an id alone does
        /// not select a Verteilungsschlüssel in these calls.
        /// </summary>
        [OperationContract]
        Task<Controlling.Umlagen.VerteilungsschlüsselEditorDto> GetSingleVerteilungsschlüsselAsync(int schlüsselId, Controlling.Umlagen.VerteilungsschlüsselType type);

        [OperationContract]
        Task DeleteVerteilungsschlüsselAsync(int schlüsselId, Controlling.Umlagen.VerteilungsschlüsselType type);

        [OperationContract]
        Task<int> SaveVerteilungsschlüsselAsync(Controlling.Umlagen.VerteilungsschlüsselDto verteilungsschlüssel);

        /// <summary>
        /// Lists the BasisDto values available for one VerteilungsschlüsselType.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<Controlling.Finanzcontrolling.BasisDto>> GetAvailableBasisAsync(Controlling.Umlagen.VerteilungsschlüsselType type);

        [OperationContract]
        Task<Controlling.Umlagen.UmlagePreviewListDto> GetUmlagenAsync(Controlling.Finanzcontrolling.BasisDto basis, bool showDeletedItems);

        /// <summary>
        /// Umlagen are fetched and deleted by passing an UmlagePreviewDto, while the save takes an
        /// UmlageDto and returns an int.
        /// </summary>
        [OperationContract]
        Task<Controlling.Umlagen.UmlageEditorDto> GetUmlageAsync(Controlling.Umlagen.UmlagePreviewDto umlage);

        [OperationContract]
        Task<int> SaveUmlageAsync(Controlling.Umlagen.UmlageDto umlage);

        [OperationContract]
        Task DeleteUmlageAsync(Controlling.Umlagen.UmlagePreviewDto umlage);

        /// <summary>
        /// The check and the start both take a basis and a separate kapazitätenBasis. The check
        /// returns an UmlageCheckResult, and the start returns nothing.
        /// </summary>
        [OperationContract]
        Task<Controlling.Umlagen.UmlageCheckResult> CheckUmlagenForErrorsAsync(Controlling.Finanzcontrolling.BasisDto basis, Controlling.Finanzcontrolling.BasisDto kapazitätenBasis);

        [OperationContract]
        Task StartUmlageCalculationAsync(Controlling.Finanzcontrolling.BasisDto basis, Controlling.Umlagen.Hochrechnung hochrechnung, Controlling.Finanzcontrolling.BasisDto kapazitätenbasis);

        /// <summary>
        /// Takes only a basis and returns the Kostenstellen sums as a KostenstellenSummeListDto.
        /// </summary>
        [OperationContract]
        Task<Controlling.Umlagen.KostenstellenSummeListDto> GetNichtUmverteilteKostenstellenAsync(Controlling.Finanzcontrolling.BasisDto basis);

        /// <summary>
        /// Takes no arguments and returns an UmlageCalculationStatus.
        /// </summary>
        [OperationContract]
        Task<Controlling.Umlagen.UmlageCalculationStatus> GetUmlageCalculationStatusAsync();

        [OperationContract]
        Task<bool> IsPersonResponsibleOrSubstituteAsync(int personId);

        [OperationContract]
        Task<Common.SystemSettingsDto> GetSettingsAsync();

        [OperationContract]
        Task SaveSettingsAsync(Common.SystemSettingsDto settings);

        /// <summary>
        /// SetIsLoggedInAsAsync takes a PersonListDto, while RemoveIsLoggedInAsAsync takes nothing,
        /// so the state it removes is not named by any argument.
        /// </summary>
        [OperationContract]
        Task SetIsLoggedInAsAsync(Staff.PersonListDto person);

        [OperationContract]
        Task RemoveIsLoggedInAsAsync();

        [OperationContract]
        Task<IEnumerable<Staff.PersonListDto>> GetLoginableUsersAsync();

        /// <summary>
        /// The logo is typed as MemoryStream rather than Stream.
        /// </summary>
        [OperationContract]
        Task<MemoryStream> GetLogoAsync();

        /// <summary>
        /// Takes any Common.Dto, so the concrete type must be among the known types.
        /// </summary>
        [OperationContract]
        Task RelocateAsync(Common.Dto dto);

        [OperationContract]
        Task<VerteilungsartList> GetVerteilungsartListAsync(bool showDeletedItems);

        [OperationContract]
        Task<int> SaveVerteilungsartAsync(VerteilungsartDto verteilungsart);

        [OperationContract]
        Task DeleteVerteilungsartAsync(int id);

        [OperationContract]
        Task<IEnumerable<VerteilungsartListDto>> GetAvailableVerteilungsartenAsync();

        /// <summary>
        /// Umverteilung reads need the VerteilungsartListDto along with the id, and the list also
        /// takes a from/until DateTime range; the delete needs only the id.
        /// </summary>
        [OperationContract]
        Task<UmverteilungEditorDto> GetUmverteilungAsync(int id, Controlling.IBL.VerteilungsartListDto verteilungsart);

        [OperationContract]
        Task<ListDto<UmverteilungPreviewDto>> GetUmverteilungListAsync(Controlling.IBL.VerteilungsartListDto verteilungsart, System.DateTime from, System.DateTime until);

        [OperationContract]
        Task<int> SaveUmverteilungAsync(UmverteilungDto umverteilung);

        [OperationContract]
        Task DeleteUmverteilungAsync(int id);

        [OperationContract]
        Task<ListDto<Controlling.IBL.AuftragsartPreviewDto>> GetAuftragsartListAsync(bool showDeletedItems);

        [OperationContract]
        Task<Controlling.IBL.AuftragsartEditorDto> GetAuftragsartAsync(int id);

        [OperationContract]
        Task<int> SaveAuftragsartAsync(Controlling.IBL.AuftragsartDto dto);

        [OperationContract]
        Task DeleteAuftragsartAsync(int id);

        /// <summary>
        /// The Auftrag list takes an AuftragsartListDto and includeFinished, and the single read
        /// needs the id plus the Auftragsart.
        /// </summary>
        [OperationContract]
        Task<ListDto<Controlling.IBL.AuftragPreviewDto>> GetAuftragListAsync(Controlling.IBL.AuftragsartListDto auftragsart, bool includeFinished);

        [OperationContract]
        Task<Controlling.IBL.AuftragEditorDto> GetAuftragAsync(int id, Controlling.IBL.AuftragsartListDto auftragsart);

        [OperationContract]
        Task<int> SaveAuftragAsync(Controlling.IBL.AuftragDto dto);

        [OperationContract]
        Task DeleteAuftragAsync(int id);

        [OperationContract]
        Task<IEnumerable<AuftragsartListDto>> GetAvailableAuftragsartenAsync();

        /// <summary>
        /// Uploads and downloads use the wrapper messages AttachmentRemoteFileInfo and
        /// AttachmentDownloadRequest instead of loose parameters.
        /// </summary>
        [OperationContract]
        Task<AttachedFileInfo> UploadFileAsync(AttachmentRemoteFileInfo request);

        [OperationContract]
        Task<AttachmentRemoteFileInfo> DownloadFileAsync(AttachmentDownloadRequest request);

        /// <summary>
        /// Deleting a file sends the owning entity Dto along with the file id.
        /// </summary>
        [OperationContract]
        Task DeleteFileAsync(int fileId, Common.Dto entityDto);

        [OperationContract]
        Task<TaskDto> AddTaskAsync(TaskDto dto, Common.Dto entityDto);

        /// <summary>
        /// newStatus is nullable, so an edit may be sent without a status. The comment and the
        /// owning entity Dto travel with the TaskDto.
        /// </summary>
        [OperationContract]
        Task<TaskDto> EditTaskAsync(TaskDto dto, Attachments.TaskStatus? newStatus, string comment, Common.Dto entityDto);

        /// <summary>
        /// Both flags are plain bools passed to the service for the caller's own tasks.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<TaskListItemDto>> GetOwnTasksAsync(bool showCreatedTasks, bool showInactiveTasks);

        [OperationContract]
        Task<TaskEditorDto> GetTaskAsync(int taskId);

        [OperationContract]
        Task<ArchiveData> GetArchiveDataForIstbuchungAsync(IstbuchungDto dto);

        /// <summary>
        /// A Guid token selects the document, and the Stream is read from the reply body like the
        /// report streams.
        /// </summary>
        [OperationContract]
        Task<System.IO.Stream> GetDocumentAsync(Guid token);

        /// <summary>
        /// sortPropertyName names a property as a string and ascending sets the direction.
        /// maxCount, minDate and maxDate are nullable, so each limit may be passed as null.
        /// </summary>
        [OperationContract]
        Task<Telrovik.BusinessObjects.Rechnung.RechnungListDto> GetRechnungenAsync(RechnungListQuery rechnungListQuery, string sortPropertyName, bool ascending, int? maxCount, DateTime? minDate, DateTime? maxDate);

        [OperationContract]
        Task<RechnungEditorDto> GetRechnungAsync(int id);

        [OperationContract]
        Task<IEnumerable<KontoDto>> GetKontoSuggestionListAsync(int? identNr);

        /// <summary>
        /// prüfungId is int?, so it may be passed as null together with the Rechnung id.
        /// </summary>
        [OperationContract]
        Task<PrüfungInfo> GetNextPrüfungAsync(int rechnungId, int? prüfungId);

        [OperationContract]
        Task<int> SaveRechnungAsync(RechnungDto dto);

        /// <summary>
        /// Besides the ids and the result, this takes rechnungModifiedAt.
        /// RevertPrüfungsergebnisAsync and SetKreditorAsync take the same DateTime, and
        /// AufteilungWeitergebenAsync takes a modifiedAt.
        /// </summary>
        [OperationContract]
        Task CreatePrüfungsergebnisAsync(int prüfungId, int objektId, int? aufteilungId, DateTime rechnungModifiedAt, PrüfungsergebnisResult result, string comment);

        [OperationContract]
        Task RevertPrüfungsergebnisAsync(int prüfungsergebnisId, DateTime rechnungModifiedAt, string comment);

        /// <summary>
        /// deferDate is nullable, and RevertDeferRechnungAsync needs only the Rechnung id.
        /// </summary>
        [OperationContract]
        Task DeferRechnungAsync(int rechnungId, string comment, DateTime? deferDate);

        [OperationContract]
        Task RevertDeferRechnungAsync(int rechnungId);

        [OperationContract]
        Task RejectRechnungAsync(int rechnungId, string comment);

        [OperationContract]
        Task RestartRechnungAsync(int rechnungId, string comment);

        /// <summary>
        /// searchTerms is a collection of strings and searchFields a KreditorDtoSearchField.
        /// FindKreditorsOfRechnungenAsync takes only the terms and returns int/string pairs.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<KreditorDto>> FindKreditorsAsync(IEnumerable<string> searchTerms, KreditorDtoSearchField searchFields);

        [OperationContract]
        Task<IEnumerable<KeyValuePair<int, string>>> FindKreditorsOfRechnungenAsync(IEnumerable<string> searchTerms);

        [OperationContract]
        Task SetKreditorAsync(int rechnungId, DateTime rechnungModifiedAt, int identNr);

        [OperationContract]
        Task<IEnumerable<EskalationWithNotificationsDto>> GetAllEskalationsAsync();

        [OperationContract]
        Task<int> SaveEskalationAsync(EskalationWithNotificationsDto dto);

        [OperationContract]
        Task DeleteEskalationAsync(int id);

        /// <summary>
        /// zahlungsfrist is byte?, so it may be null, and skontoTage is a byte[], so each entry
        /// fits 0 to 255.
        /// </summary>
        [OperationContract]
        Task<EskalationDto> GetCurrentEskalationAsync(DateTime createdAt, DateTime prüfungChangedAt, byte? zahlungsfrist, byte[] skontoTage);

        /// <summary>
        /// kostenstelleId and personId are both int?, so either may be passed as null.
        /// </summary>
        [OperationContract]
        Task AufteilungWeitergebenAsync(int aufteilungId, int? kostenstelleId, int? personId, string kommentar, DateTime modifiedAt);

        /// <summary>
        /// Tuple element names exist only at compile time, so on the wire the result is just its
        /// two items in order, Kostenstellen first and Persons second.
        /// </summary>
        [OperationContract]
        Task<(IEnumerable<KostenstelleListDto> Kostenstellen, IEnumerable<PersonWithAbteilungListDto> Persons)> GetWeitergabeTargetsAsync();

        [OperationContract]
        Task<NotificationConfiguration> GetNotificationConfigurationAsync();

        /// <summary>
        /// Takes two NotificationEvents values, one for immediate and one for daily notifications.
        /// </summary>
        [OperationContract]
        Task SaveNotificationConfigurationAsync(NotificationEvents immediateNotifications, NotificationEvents dailyNotifications);

        [OperationContract]
        Task<IEnumerable<TagDto>> GetTagsAsync();

        [OperationContract]
        Task<IEnumerable<TagDto>> GetAllTagsAsync();

        [OperationContract]
        Task SaveTagsAsync(IEnumerable<TagDto> tags);

        /// <summary>
        /// Editor actions are read and saved for a Dto, whose concrete type must be a known type.
        /// The save sends the whole collection.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<EditorActionDto>> GetEditorActionsAsync(Dto dto);

        [OperationContract]
        Task SaveEditorActionsAsync(Dto dto, IEnumerable<EditorActionDto> editorActions);

        /// <summary>
        /// workflowDefinitionId is int?, and the result is a collection whether or not an id is
        /// given.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<WorkflowDto>> GetWorkflowDefinitionsAsync(int? workflowDefinitionId);

        [OperationContract]
        Task SaveWorkflowDefinitionAsync(WorkflowDto workflowDto);

        /// <summary>
        /// Takes a prüfungId with a from/until range of DateTime? values, following the same
        /// pattern as GetHistorizedPermissionsAsync.
        /// </summary>
        [OperationContract]
        Task<IEnumerable<HistorizedPrüfungPermission>> GetHistorizedPrüfungPermissionsAsync(int prüfungId, DateTime? from, DateTime? until);

        [OperationContract]
        Task<LoginPersonDto> GetCurrentPersonAsync();

        [OperationContract]
        Task<ServerInfo> GetServerInfoAsync();

        /// <summary>
        /// The outcome comes back as a bool.
        /// </summary>
        [OperationContract]
        Task<bool> ChangePasswordAsync(string oldPassword, string newPassword);

        [OperationContract]
        Task<PersonEditorDto> GetPersonAsync(int id);

        [OperationContract]
        Task<Telrovik.BusinessObjects.Authentication.PasswordRequirement> GetPasswordRequirementsAsync();

        [OperationContract]
        Task<GroupEditorDto> GetGroupAsync(int id);

        [OperationContract]
        Task<BaseObjectsDto> GetBaseObjectsAsync();

        [OperationContract]
        Task<ListDto<PersonPreviewDto>> GetPersonListAsync(bool showDeletedItems);

        [OperationContract]
        Task<IEnumerable<PersonListDto>> GetAllActivePeopleAsync();

        /// <summary>
        /// A PersonPictureRequest goes in and a PersonPicture comes back, both as wrapper types.
        /// </summary>
        [OperationContract]
        Task<Telrovik.BusinessObjects.Staff.PersonPicture> GetPersonPictureAsync(Telrovik.BusinessObjects.Staff.PersonPictureRequest request);

        [OperationContract]
        Task<ListDto<SaisonkurveDto>> GetSaisonkurveListAsync();

        [OperationContract]
        Task<int> SaveSaisonkurveAsync(SaisonkurveDto dto);

        [OperationContract]
        Task DeleteSaisonkurveAsync(int id);

        [OperationContract]
        Task<ListDto<LeistungsgruppeDto>> GetLeistungsgruppeListAsync();

        [OperationContract]
        Task<int> SaveLeistungsgruppeAsync(LeistungsgruppeDto dto);

        [OperationContract]
        Task DeleteLeistungsgruppeAsync(int id);

        [OperationContract]
        Task<ListDto<GroupPreviewDto>> GetGroupPreviewListAsync();

        [OperationContract]
        Task<IEnumerable<GroupListDto>> GetAllGroupsAsync();

        /// <summary>
        /// Takes four dimension DTOs, the DateTime period, finanzpositionId as int?,
        /// Leistungsgruppe and Leistungstyp DTOs, and tagIds. The Plan and Forecast list operations
        /// add planstandId after the period and showDeletedItems before tagIds.
        /// </summary>
        [OperationContract]
        Task<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.IstbuchungListDto> GetIstbuchungListAsync(Telrovik.BusinessObjects.Business.Kostenart.KostenartListBaseDto kostenart, Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListBaseDto kostenstelle, Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListBaseDto kostenträger, Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto projekt, DateTime zeitraumVon, DateTime zeitraumBis, int? finanzpositionId, Telrovik.BusinessObjects.Business.LeistungsgruppeListDto leistungsgruppe, Telrovik.BusinessObjects.Business.LeistungstypDto leistungstyp, IEnumerable<int> tagIds);

        /// <summary>
        /// Plan and Forecast lists share the generic PlanungsbuchungListDto, closed over
        /// PlanbuchungDto here and over ForecastbuchungDto in the next operation.
        /// </summary>
        [OperationContract]
        Task<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.PlanungsbuchungListDto<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.PlanbuchungDto>> GetPlanbuchungListAsync(Telrovik.BusinessObjects.Business.Kostenart.KostenartListBaseDto kostenart, Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListBaseDto kostenstelle, Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListBaseDto kostenträger, Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto projekt, DateTime zeitraumVon, DateTime zeitraumBis, int? planstandId, int? finanzpositionId, Telrovik.BusinessObjects.Business.LeistungsgruppeListDto leistungsgruppe, Telrovik.BusinessObjects.Business.LeistungstypDto leistungstyp, bool showDeletedItems, IEnumerable<int> tagIds);

        [OperationContract]
        Task<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.PlanungsbuchungListDto<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ForecastbuchungDto>> GetForecastbuchungListAsync(Telrovik.BusinessObjects.Business.Kostenart.KostenartListBaseDto kostenart, Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListBaseDto kostenstelle, Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListBaseDto kostenträger, Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto projekt, DateTime zeitraumVon, DateTime zeitraumBis, int? planstandId, int? finanzpositionId, Telrovik.BusinessObjects.Business.LeistungsgruppeListDto leistungsgruppe, Telrovik.BusinessObjects.Business.LeistungstypDto leistungstyp, bool showDeletedItems, IEnumerable<int> tagIds);

        [OperationContract]
        Task<Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Business.Projekt.ProjektPreviewBaseDto>> GetProjektPreviewListAsync(bool showDeletedItems);

        [OperationContract]
        Task<Telrovik.BusinessObjects.Business.Projekt.ProjektEditorDto> GetProjektAsync(int id);

        [OperationContract]
        Task<Telrovik.BusinessObjects.Business.Projekt.ProjektEditorDto> GetEmptyProjektAsync(Telrovik.BusinessObjects.Business.Projekt.ClusterListDto parent, bool isConcreteType);

        [OperationContract]
        Task<int> SaveProjektAsync(Telrovik.BusinessObjects.Business.Projekt.ProjektBaseDto projektDto);

        [OperationContract]
        Task DeleteProjektAsync(int projektId);

        /// <summary>
        /// Bilanzposition and Finanzposition follow the master-data pattern, with their empty
        /// editor DTOs placed under BilanzpositionsebeneListDto and FinanzpositionsebeneListDto
        /// parents.
        /// </summary>
        [OperationContract]
        Task<Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionPreviewBaseDto>> GetBilanzpositionPreviewListAsync(bool showDeletedItems);

        [OperationContract]
        Task<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionEditorDto> GetBilanzpositionAsync(int id);

        [OperationContract]
        Task<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionEditorDto> GetEmptyBilanzpositionAsync(Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionsebeneListDto parent, bool isConcreteType);

        [OperationContract]
        Task<int> SaveBilanzpositionAsync(Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionBaseDto bilanzpositionDto);

        [OperationContract]
        Task DeleteBilanzpositionAsync(int bilanzpositionId);

        [OperationContract]
        Task<Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionPreviewBaseDto>> GetFinanzpositionPreviewListAsync(bool showDeletedItems);

        [OperationContract]
        Task<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionEditorDto> GetFinanzpositionAsync(int id);

        [OperationContract]
        Task<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionEditorDto> GetEmptyFinanzpositionAsync(Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionsebeneListDto parent, bool isConcreteType);

        [OperationContract]
        Task<int> SaveFinanzpositionAsync(Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionBaseDto finanzpositionDto);

        [OperationContract]
        Task DeleteFinanzpositionAsync(int finanzpositionId);

        /// <summary>
        /// Persons and groups are saved from their DTOs and return an int, and are deleted by an
        /// int id.
        /// </summary>
        [OperationContract]
        Task<int> SavePersonAsync(Telrovik.BusinessObjects.Staff.PersonDto personDto);

        [OperationContract]
        Task DeletePersonAsync(int personId);

        [OperationContract]
        Task<int> SaveGroupAsync(Telrovik.BusinessObjects.Staff.GroupDto groupDto);

        [OperationContract]
        Task DeleteGroupAsync(int groupId);

        /// <summary>
        /// Returns KapazitätZeitraum values for one person id.
        /// </summary>
        [OperationContract]
        Task<System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätZeitraum>> GetKapazitätZeiträumeAsync(int personId);

        /// <summary>
        /// teilzeitblockId, year and quartal address the Kapazitätsverteilungen, with quartal as
        /// byte?. SaveKapazitätsverteilungenAsync takes the same three arguments followed by the
        /// distributions.
        /// </summary>
        [OperationContract]
        Task<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätsverteilungenEditorDto> GetKapazitätsverteilungenAsync(int teilzeitblockId, int year, System.Nullable<byte> quartal);

        /// <summary>
        /// kostenstelleBaseId, from and until are all int?, so each may be passed as null, and
        /// includeKategorieVerteilung is a plain bool.
        /// </summary>
        [OperationContract]
        Task<System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.PersonWithZeiträumeListDto>> GetPeopleWithZeiträumeAsync(Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto basis, System.Nullable<int> kostenstelleBaseId, System.Nullable<int> from, System.Nullable<int> until, bool includeKategorieVerteilung);

        [OperationContract]
        Task SaveKapazitätsverteilungenAsync(int teilzeitblockId, int year, System.Nullable<byte> quartal, System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.KostenstellenkapazitätDto> kapazitätsverteilungen);

        /// <summary>
        /// Takes a person id and returns a KapazitätPersonInfo.
        /// </summary>
        [OperationContract]
        Task<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätPersonInfo> GetKapazitätPersonInfoAsync(int personId);
    }
}
