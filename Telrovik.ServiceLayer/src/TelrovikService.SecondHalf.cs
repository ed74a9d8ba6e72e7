/*
 * Provides the second half of the service operations. Each call is forwarded to one business-layer
 * manager, fetched through its static Instance property on every call rather than held in a field.
 * This half keeps no state of its own: arguments go to the manager unchanged and results come back
 * unchanged. Several methods call ToList so that a manager's sequence is fully enumerated inside
 * the service call. EditTask is the only method that converts a value. No method catches
 * exceptions, so any exception a manager raises leaves the operation exactly as it was thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telrovik.BusinessLogicLayer.Archive;
using Telrovik.BusinessLogicLayer.Attachments;
using Telrovik.BusinessLogicLayer.Authentication;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Controlling.Bilanz;
using Telrovik.BusinessLogicLayer.Controlling.IBL;
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;
using Telrovik.BusinessLogicLayer.Editor;
using Telrovik.BusinessLogicLayer.Rechnung;
using Telrovik.BusinessLogicLayer.Staff;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Authentication;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.BusinessObjects.Editor;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Rechnung.Eskalation;
using Telrovik.BusinessObjects.Rechnung.WorkflowDefinition;
using Telrovik.BusinessObjects.Staff;
using TaskStatus = Telrovik.BusinessObjects.Attachments.TaskStatus;

namespace Telrovik.ServiceLayer
{
    /// <summary>
    /// The second half of <see cref="ITelrovikService"/>, from SaveVerteilungsart on.
    /// </summary>
    public partial class TelrovikService
    {
        /// <summary>
        /// UmverteilungManager has two Save overloads, and the compiler picks one by argument type:
        /// a VerteilungsartDto here, an UmverteilungDto in SaveUmverteilung. Changing either
        /// parameter type can therefore switch which overload runs, with no error.
        /// </summary>
        public int SaveVerteilungsart(VerteilungsartDto verteilungsart) => UmverteilungManager.Instance.Save(verteilungsart);

        /// <summary>
        /// Deletion is by id alone, and this method makes no check of its own before forwarding.
        /// </summary>
        public void DeleteVerteilungsart(int id) => UmverteilungManager.Instance.DeleteVerteilungsart(id);

        /// <summary>
        /// ToList enumerates the manager's sequence now, so the caller gets a complete list and any
        /// error from enumerating is raised within this call.
        /// </summary>
        public IEnumerable<VerteilungsartListDto> GetAvailableVerteilungsarten() => UmverteilungManager.Instance.GetAvailableVerteilungsarten().ToList();

        /// <summary>
        /// The manager receives both the id and the selected Verteilungsart. This method does not
        /// check that they belong together.
        /// </summary>
        public UmverteilungEditorDto GetUmverteilung(int id, VerteilungsartListDto verteilungsart) => UmverteilungManager.Instance.GetUmverteilung(id, verteilungsart);

        /// <summary>
        /// The from and until dates are neither ordered nor validated here. A from that is later
        /// than until reaches the manager as it is.
        /// </summary>
        public ListDto<UmverteilungPreviewDto> GetUmverteilungList(VerteilungsartListDto verteilungsart, DateTime from, DateTime until) => UmverteilungManager.Instance.GetUmverteilungList(verteilungsart, from, until);

        public int SaveUmverteilung(UmverteilungDto umverteilung) => UmverteilungManager.Instance.Save(umverteilung);

        public void DeleteUmverteilung(int id) => UmverteilungManager.Instance.DeleteUmverteilung(id);

        /// <summary>
        /// As with the other preview lists in this class, the deletion flag is forwarded untouched.
        /// Its effect on the result depends entirely on the manager.
        /// </summary>
        public ListDto<AuftragsartPreviewDto> GetAuftragsartList(bool showDeletedItems) => AuftragswesenManager.Instance.GetAuftragsartList(showDeletedItems);

        public AuftragsartEditorDto GetAuftragsart(int id) => AuftragswesenManager.Instance.GetAuftragsart(id);

        /// <summary>
        /// Auftragswesen uses separately named manager methods, SaveAuftragsart and SaveAuftrag,
        /// rather than one overloaded Save. Changing a DTO type here therefore cannot quietly
        /// redirect the call to another overload.
        /// </summary>
        public int SaveAuftragsart(AuftragsartDto dto) => AuftragswesenManager.Instance.SaveAuftragsart(dto);

        public void DeleteAuftragsart(int id) => AuftragswesenManager.Instance.DeleteAuftragsart(id);

        /// <summary>
        /// includeFinished goes straight to the manager. Unlike GetAvailableAuftragsarten, this
        /// result is returned without being copied.
        /// </summary>
        public ListDto<AuftragPreviewDto> GetAuftragList(AuftragsartListDto auftragsart, bool includeFinished) => AuftragswesenManager.Instance.GetAuftragList(auftragsart, includeFinished);

        /// <summary>
        /// As with GetUmverteilung, the id and the list DTO are forwarded together without checking
        /// that they match.
        /// </summary>
        public AuftragEditorDto GetAuftrag(int id, AuftragsartListDto auftragsart) => AuftragswesenManager.Instance.GetAuftrag(id, auftragsart);

        public int SaveAuftrag(AuftragDto dto) => AuftragswesenManager.Instance.SaveAuftrag(dto);

        public void DeleteAuftrag(int id) => AuftragswesenManager.Instance.DeleteAuftrag(id);

        public IEnumerable<AuftragsartListDto> GetAvailableAuftragsarten() => AuftragswesenManager.Instance.GetAvailableAuftragsarten().ToList();

        /// <summary>
        /// The upload request is passed on whole; this method neither reads nor checks its content.
        /// </summary>
        public AttachedFileInfo UploadFile(AttachmentRemoteFileInfo request) => AttachmentListManager.Instance.UploadFile(request);

        public AttachmentRemoteFileInfo DownloadFile(AttachmentDownloadRequest request) => AttachmentListManager.Instance.DownloadFile(request);

        /// <summary>
        /// The file id and the entity DTO go to the manager together. This method does not check
        /// that the file belongs to that entity.
        /// </summary>
        public void DeleteFile(int fileId, Dto entityDto) => AttachmentListManager.Instance.DeleteFile(fileId, entityDto);

        public TaskDto AddTask(TaskDto dto, Dto entityDto) => AttachmentListManager.Instance.AddTask(dto, entityDto);

        /// <summary>
        /// The status is converted by a plain enum cast from the business-object TaskStatus to the
        /// data-model TaskStatus. The cast maps by underlying number, not by name, so both enums
        /// must keep the same number for each status. Otherwise a status arrives as a different
        /// member or as an undefined value. A null status stays null through the nullable cast.
        /// </summary>
        public TaskDto EditTask(TaskDto dto, TaskStatus? newStatus, string comment, Dto entityDto) => AttachmentListManager.Instance.EditTask(dto, (Telrovik.DataModels.Attachment.TaskStatus?)newStatus, comment, entityDto);

        /// <summary>
        /// Both flags are forwarded unchanged, and the tasks are returned without ToList.
        /// </summary>
        public IEnumerable<TaskListItemDto> GetOwnTasks(bool showCreatedTasks, bool showInactiveTasks) => AttachmentListManager.Instance.GetOwnTasks(showCreatedTasks, showInactiveTasks);

        public TaskEditorDto GetTask(int taskId) => AttachmentListManager.Instance.GetTask(taskId);

        /// <summary>
        /// ArchiveManager builds the archive data from the whole Istbuchung DTO.
        /// </summary>
        public ArchiveData GetArchiveDataForIstbuchung(IstbuchungDto dto) => ArchiveManager.Instance.GetData(dto);

        /// <summary>
        /// This method does not dispose the returned Stream, so closing it falls to whoever
        /// consumes the result.
        /// </summary>
        public Stream GetDocument(Guid token) => ArchiveManager.Instance.GetDocument(token);

        /// <summary>
        /// All six query arguments are forwarded in order. A null maxCount, minDate or maxDate is
        /// passed on as null rather than replaced with a default here.
        /// </summary>
        public RechnungListDto GetRechnungen(RechnungListQuery rechnungListQuery, string sortPropertyName, bool ascending, int? maxCount, DateTime? minDate, DateTime? maxDate)
            => RechnungManager.Instance.GetRechnungen(rechnungListQuery, sortPropertyName, ascending, maxCount, minDate, maxDate);

        public RechnungEditorDto GetRechnung(int id) => RechnungManager.Instance.GetRechnung(id);

        /// <summary>
        /// identNr may be null and is passed on as such. The suggestions are copied into a list
        /// before returning.
        /// </summary>
        public IEnumerable<KontoDto> GetKontoSuggestionList(int? identNr) => RechnungManager.Instance.GetKontoSuggestionList(identNr).ToList();

        /// <summary>
        /// The nullable prüfungId is forwarded as it is, and the manager alone decides which
        /// Prüfung is next.
        /// </summary>
        public PrüfungInfo GetNextPrüfung(int rechnungId, int? prüfungId) => RechnungManager.Instance.GetNextPrüfung(rechnungId, prüfungId);

        public int SaveRechnung(RechnungDto dto) => RechnungManager.Instance.SaveRechnung(dto);

        /// <summary>
        /// rechnungModifiedAt is forwarded together with the result and comment. This method does
        /// not compare it against stored data itself.
        /// </summary>
        public void CreatePrüfungsergebnis(int prüfungId, int objektId, int? aufteilungId, DateTime rechnungModifiedAt, PrüfungsergebnisResult result, string comment)
            => RechnungManager.Instance.CreatePrüfungsergebnis(prüfungId, objektId, aufteilungId, rechnungModifiedAt, result, comment);

        /// <summary>
        /// As with CreatePrüfungsergebnis, the modification time travels with the call unchanged.
        /// </summary>
        public void RevertPrüfungsergebnis(int prüfungsergebnisId, DateTime rechnungModifiedAt, string comment) => RechnungManager.Instance.RevertPrüfungsergebnis(prüfungsergebnisId, rechnungModifiedAt, comment);

        /// <summary>
        /// deferDate may be null and is forwarded without a default.
        /// </summary>
        public void DeferRechnung(int rechnungId, string comment, DateTime? deferDate) => RechnungManager.Instance.DeferRechnung(rechnungId, comment, deferDate);

        public void RevertDeferRechnung(int rechnungId) => RechnungManager.Instance.RevertDeferRechnung(rechnungId);

        /// <summary>
        /// The service name RejectRechnung maps to the manager's Reject method, and the id and
        /// comment are passed along.
        /// </summary>
        public void RejectRechnung(int rechnungId, string comment) => RechnungManager.Instance.Reject(rechnungId, comment);

        public void RestartRechnung(int rechnungId, string comment) => RechnungManager.Instance.RestartRechnung(rechnungId, comment);

        /// <summary>
        /// The search terms and the field selection pass through untouched. The matches are copied
        /// into a list.
        /// </summary>
        public IEnumerable<KreditorDto> FindKreditors(IEnumerable<string> searchTerms, KreditorDtoSearchField searchFields) => RechnungManager.Instance.FindKreditors(searchTerms, searchFields).ToList();

        /// <summary>
        /// The int and string pairs from the manager are materialized with ToList before returning.
        /// </summary>
        public IEnumerable<KeyValuePair<int, string>> FindKreditorsOfRechnungen(IEnumerable<string> searchTerms) => RechnungManager.Instance.FindKreditorsOfRechnungen(searchTerms).ToList();

        /// <summary>
        /// The Rechnung id, its modification time and the new identNr are forwarded in that order.
        /// </summary>
        public void SetKreditor(int rechnungId, DateTime rechnungModifiedAt, int identNr) => RechnungManager.Instance.SetKreditor(rechnungId, rechnungModifiedAt, identNr);

        /// <summary>
        /// The service names differ from the manager's: GetAllEskalations calls GetAll,
        /// SaveEskalation calls Save and DeleteEskalation calls Delete.
        /// </summary>
        public IEnumerable<EskalationWithNotificationsDto> GetAllEskalations() => EskalationManager.Instance.GetAll().ToList();

        public int SaveEskalation(EskalationWithNotificationsDto dto) => EskalationManager.Instance.Save(dto);

        public void DeleteEskalation(int id) => EskalationManager.Instance.Delete(id);

        /// <summary>
        /// skontoTage is a byte array, so each entry lies between 0 and 255. It is forwarded
        /// without checks together with the nullable zahlungsfrist, so a null or empty array
        /// reaches the manager as given.
        /// </summary>
        public EskalationDto GetCurrentEskalation(DateTime createdAt, DateTime prüfungChangedAt, byte? zahlungsfrist, byte[] skontoTage)
            => EskalationManager.Instance.GetCurrentEskalation(createdAt, prüfungChangedAt, zahlungsfrist, skontoTage);

        /// <summary>
        /// Both kostenstelleId and personId are nullable. This method does not require either of
        /// them to be set.
        /// </summary>
        public void AufteilungWeitergeben(int aufteilungId, int? kostenstelleId, int? personId, string kommentar, DateTime modifiedAt)
            => RechnungManager.Instance.AufteilungWeitergeben(aufteilungId, kostenstelleId, personId, kommentar, modifiedAt);

        /// <summary>
        /// Returns a named tuple of two sequences straight from the manager; neither sequence is
        /// copied into a list here.
        /// </summary>
        public (IEnumerable<KostenstelleListDto> Kostenstellen, IEnumerable<PersonWithAbteilungListDto> Persons) GetWeitergabeTargets() => RechnungManager.Instance.GetWeitergabeTargets();

        public NotificationConfiguration GetNotificationConfiguration() => NotificationManager.Instance.GetNotificationConfiguration();

        /// <summary>
        /// Both arguments are NotificationEvents, so passing them in the wrong order would still
        /// compile. Swapping immediate and daily would silently exchange the two settings.
        /// </summary>
        public void SaveNotificationConfiguration(NotificationEvents immediateNotifications, NotificationEvents dailyNotifications)
            => NotificationManager.Instance.SaveNotificationConfiguration(immediateNotifications, dailyNotifications);

        /// <summary>
        /// GetTags and GetAllTags call different TagManager methods. Both results are copied with
        /// ToList.
        /// </summary>
        public IEnumerable<TagDto> GetTags() => TagManager.Instance.GetTags().ToList();

        public IEnumerable<TagDto> GetAllTags() => TagManager.Instance.GetAllTags().ToList();

        public void SaveTags(IEnumerable<TagDto> tags) => TagManager.Instance.SaveTags(tags);

        /// <summary>
        /// Editor actions are read and saved per DTO. The read result is copied into a list.
        /// </summary>
        public IEnumerable<EditorActionDto> GetEditorActions(Dto dto) => EditorActionManager.Instance.GetEditorActions(dto).ToList();

        public void SaveEditorActions(Dto dto, IEnumerable<EditorActionDto> editorActions) => EditorActionManager.Instance.SaveEditorActions(dto, editorActions);

        /// <summary>
        /// The nullable id is forwarded as it is, and the definitions are returned as the manager
        /// produces them, without ToList.
        /// </summary>
        public IEnumerable<WorkflowDto> GetWorkflowDefinitions(int? workflowDefinitionId) => WorkflowDefinitionManager.Instance.GetWorkflowDefinitions(workflowDefinitionId);

        public void SaveWorkflowDefinition(WorkflowDto workflowDto) => WorkflowDefinitionManager.Instance.SaveWorkflowDefinition(workflowDto);

        /// <summary>
        /// from and until are optional and are forwarded as null when absent. The permissions are
        /// materialized with ToList.
        /// </summary>
        public IEnumerable<HistorizedPrüfungPermission> GetHistorizedPrüfungPermissions(int prüfungId, DateTime? from, DateTime? until)
            => WorkflowDefinitionManager.Instance.GetHistorizedPrüfungPermissions(prüfungId, from, until).ToList();

        /// <summary>
        /// The current person, the password change and the password requirements go to
        /// PersonManager. Person and group editors go to the separate StaffManager.
        /// </summary>
        public LoginPersonDto GetCurrentPerson() => PersonManager.Instance.GetCurrentPerson();

        /// <summary>
        /// Unlike every other method here, server info is built by the static
        /// TelrovikAgentsService.CreateServerInfo rather than by a manager instance.
        /// </summary>
        public ServerInfo GetServerInfo() => TelrovikAgentsService.CreateServerInfo();

        /// <summary>
        /// The manager's bool is returned as it is; this method adds no check on either password.
        /// </summary>
        public bool ChangePassword(string oldPassword, string newPassword) => PersonManager.Instance.ChangePassword(oldPassword, newPassword);

        public PersonEditorDto GetPerson(int id) => StaffManager.Instance.GetPerson(id);

        public PasswordRequirement GetPasswordRequirements() => PersonManager.Instance.GetPasswordRequirements();

        public GroupEditorDto GetGroup(int id) => StaffManager.Instance.GetGroup(id);

        public BaseObjectsDto GetBaseObjects() => BusinessBaseObjectManager.Instance.GetBaseObjects();

        public ListDto<PersonPreviewDto> GetPersonList(bool showDeletedItems) => StaffManager.Instance.GetPersonList(showDeletedItems);

        /// <summary>
        /// GetAllActivePeople and GetAllGroups return the manager's sequences directly, without
        /// ToList.
        /// </summary>
        public IEnumerable<PersonListDto> GetAllActivePeople() => StaffManager.Instance.GetAllActivePeople();

        public PersonPicture GetPersonPicture(PersonPictureRequest request) => StaffManager.Instance.GetPersonPicture(request);

        /// <summary>
        /// The Saisonkurve and Leistungsgruppe methods map to the plain Save and Delete names on
        /// their managers. Their lists come back as ListDto.
        /// </summary>
        public ListDto<SaisonkurveDto> GetSaisonkurveList() => SaisonkurveManager.Instance.GetSaisonkurveList();

        public int SaveSaisonkurve(SaisonkurveDto dto) => SaisonkurveManager.Instance.Save(dto);

        public void DeleteSaisonkurve(int id) => SaisonkurveManager.Instance.Delete(id);

        public ListDto<LeistungsgruppeDto> GetLeistungsgruppeList() => LeistungsgruppeManager.Instance.GetLeistungsgruppeList();

        public int SaveLeistungsgruppe(LeistungsgruppeDto dto) => LeistungsgruppeManager.Instance.Save(dto);

        public void DeleteLeistungsgruppe(int id) => LeistungsgruppeManager.Instance.Delete(id);

        public ListDto<GroupPreviewDto> GetGroupPreviewList() => StaffManager.Instance.GetGroupPreviewList();

        public IEnumerable<GroupListDto> GetAllGroups() => StaffManager.Instance.GetAllGroups();

        /// <summary>
        /// zeitraumVon and zeitraumBis share the type DateTime. Swapping them in the forwarded call
        /// would compile and silently invert the period, so the argument order must match the
        /// manager's.
        /// </summary>
        public IstbuchungListDto GetIstbuchungList(KostenartListBaseDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt, DateTime zeitraumVon, DateTime zeitraumBis, int? finanzpositionId, LeistungsgruppeListDto leistungsgruppe, LeistungstypDto leistungstyp, IEnumerable<int> tagIds)
            => BuchungManager.Instance.GetIstbuchungList(kostenart, kostenstelle, kostenträger, projekt, zeitraumVon, zeitraumBis, finanzpositionId, leistungsgruppe, leistungstyp, tagIds);

        /// <summary>
        /// Plan and forecast lists take the same filters plus planstandId and showDeletedItems,
        /// forwarded in the same order. They differ only in the manager method called and in the
        /// element type of the returned list.
        /// </summary>
        public PlanungsbuchungListDto<PlanbuchungDto> GetPlanbuchungList(KostenartListBaseDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt, DateTime zeitraumVon, DateTime zeitraumBis, int? planstandId, int? finanzpositionId, LeistungsgruppeListDto leistungsgruppe, LeistungstypDto leistungstyp, bool showDeletedItems, IEnumerable<int> tagIds)
            => BuchungManager.Instance.GetPlanbuchungList(kostenart, kostenstelle, kostenträger, projekt, zeitraumVon, zeitraumBis, planstandId, finanzpositionId, leistungsgruppe, leistungstyp, showDeletedItems, tagIds);

        public PlanungsbuchungListDto<ForecastbuchungDto> GetForecastbuchungList(KostenartListBaseDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt, DateTime zeitraumVon, DateTime zeitraumBis, int? planstandId, int? finanzpositionId, LeistungsgruppeListDto leistungsgruppe, LeistungstypDto leistungstyp, bool showDeletedItems, IEnumerable<int> tagIds)
            => BuchungManager.Instance.GetForecastbuchungList(kostenart, kostenstelle, kostenträger, projekt, zeitraumVon, zeitraumBis, planstandId, finanzpositionId, leistungsgruppe, leistungstyp, showDeletedItems, tagIds);

        public ListDto<ProjektPreviewBaseDto> GetProjektPreviewList(bool showDeletedItems) => BusinessBaseObjectManager.Instance.GetProjektPreviewList(showDeletedItems);

        public ProjektEditorDto GetProjekt(int id) => BusinessBaseObjectManager.Instance.GetProjekt(id);

        /// <summary>
        /// The service name GetEmptyProjekt maps to GetNewProjekt, as GetEmptyBilanzposition and
        /// GetEmptyFinanzposition map to their GetNew methods. The parent and the isConcreteType
        /// flag pass through unchanged.
        /// </summary>
        public ProjektEditorDto GetEmptyProjekt(ClusterListDto parent, bool isConcreteType) => BusinessBaseObjectManager.Instance.GetNewProjekt(parent, isConcreteType);

        public int SaveProjekt(ProjektBaseDto projektDto) => BusinessBaseObjectManager.Instance.SaveProjekt(projektDto);

        public void DeleteProjekt(int projektId) => BusinessBaseObjectManager.Instance.DeleteProjekt(projektId);

        public ListDto<BilanzpositionPreviewBaseDto> GetBilanzpositionPreviewList(bool showDeletedItems) => BilanzManager.Instance.GetBilanzpositionPreviewList(showDeletedItems);

        public BilanzpositionEditorDto GetBilanzposition(int id) => BilanzManager.Instance.GetBilanzposition(id);

        public BilanzpositionEditorDto GetEmptyBilanzposition(BilanzpositionsebeneListDto parent, bool isConcreteType) => BilanzManager.Instance.GetNewBilanzposition(parent, isConcreteType);

        public int SaveBilanzposition(BilanzpositionBaseDto bilanzpositionDto) => BilanzManager.Instance.SaveBilanzposition(bilanzpositionDto);

        public void DeleteBilanzposition(int bilanzpositionId) => BilanzManager.Instance.DeleteBilanzposition(bilanzpositionId);

        public ListDto<FinanzpositionPreviewBaseDto> GetFinanzpositionPreviewList(bool showDeletedItems) => BilanzManager.Instance.GetFinanzpositionPreviewList(showDeletedItems);

        public FinanzpositionEditorDto GetFinanzposition(int id) => BilanzManager.Instance.GetFinanzposition(id);

        public FinanzpositionEditorDto GetEmptyFinanzposition(FinanzpositionsebeneListDto parent, bool isConcreteType) => BilanzManager.Instance.GetNewFinanzposition(parent, isConcreteType);

        public int SaveFinanzposition(FinanzpositionBaseDto finanzpositionDto) => BilanzManager.Instance.SaveFinanzposition(finanzpositionDto);

        public void DeleteFinanzposition(int finanzpositionId) => BilanzManager.Instance.DeleteFinanzposition(finanzpositionId);

        public int SavePerson(PersonDto personDto) => StaffManager.Instance.SavePerson(personDto);

        public void DeletePerson(int personId) => StaffManager.Instance.DeletePerson(personId);

        public int SaveGroup(GroupDto groupDto) => StaffManager.Instance.SaveGroup(groupDto);

        public void DeleteGroup(int groupId) => StaffManager.Instance.DeleteGroup(groupId);

        /// <summary>
        /// The Zeiträume are copied into a list before returning.
        /// </summary>
        public IEnumerable<KapazitätZeitraum> GetKapazitätZeiträume(int personId) => PersonalkapazitätManager.Instance.GetKapazitätZeiträume(personId).ToList();

        /// <summary>
        /// quartal is a nullable byte. Null is passed on as null, and a value is forwarded
        /// unchecked, so no range is enforced in this method.
        /// </summary>
        public KapazitätsverteilungenEditorDto GetKapazitätsverteilungen(int teilzeitblockId, int year, byte? quartal) => PersonalkapazitätManager.Instance.GetKapazitätsverteilungen(teilzeitblockId, year, quartal);

        /// <summary>
        /// from and until are nullable ints here, unlike the DateTime bounds elsewhere. They are
        /// forwarded with kostenstelleBaseId unchanged, and the people list is materialized with
        /// ToList.
        /// </summary>
        public IEnumerable<PersonWithZeiträumeListDto> GetPeopleWithZeiträume(BasisDto basis, int? kostenstelleBaseId, int? from, int? until, bool includeKategorieVerteilung)
            => PersonalkapazitätManager.Instance.GetPeopleWithZeiträume(basis, kostenstelleBaseId, from, until, includeKategorieVerteilung).ToList();

        /// <summary>
        /// Takes the same three identifying arguments as GetKapazitätsverteilungen, followed by the
        /// distributions, and forwards all of them unchanged.
        /// </summary>
        public void SaveKapazitätsverteilungen(int teilzeitblockId, int year, byte? quartal, IEnumerable<KostenstellenkapazitätDto> kapazitätsverteilungen)
            => PersonalkapazitätManager.Instance.SaveKapazitätsverteilungen(teilzeitblockId, year, quartal, kapazitätsverteilungen);

        public KapazitätPersonInfo GetKapazitätPersonInfo(int personId) => PersonalkapazitätManager.Instance.GetKapazitätPersonInfo(personId);
    }
}
