/*
 * Declares the main WCF service contract. It covers cost object master data; plan, forecast and
 * actual bookings; controlling sums and comments; booking import; reports and permissions;
 * allocations and internal charging; attachments and tasks; invoice approval; and staff and
 * capacity data. Each operation lists in FaultContract the typed faults a client can catch as
 * FaultException<T>: saves usually declare ValidationFault, ObjectInUseFault and
 * EntityNotFoundFault, deletes the last two, and single-object reads only EntityNotFoundFault.
 * Filters travel as Serialize.Linq ExpressionNode trees, and ServiceKnownTypes.GetKnownTypes
 * supplies the extra types allowed in every operation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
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
using Telrovik.BusinessObjects.Errors;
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
    /// The main service's contract, implemented by the service layer; the client talks to it
    /// through <see cref="ITelrovikServiceAsync"/>.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(nameof(ServiceKnownTypes.GetKnownTypes), typeof(ServiceKnownTypes))]
    public interface ITelrovikService
    {
        /// <summary>
        /// This operation and GetNonTransferablePlanbuchungenOfPreviousYear take the same filters
        /// in different orders, kostenstelle before kostenart here and after it there, so arguments
        /// must not be copied positionally from one call to the other.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void ApplyPlanbuchungenOfPreviousYear(int targetYear, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, KostenartListDto kostenart, ProjektListBaseDto projekt, bool withKTrProj, bool setKTrToNullWhenForbidden);

        [OperationContract]
        IEnumerable<PlanbuchungDto> GetNonTransferablePlanbuchungenOfPreviousYear(int targetYear, KostenartListDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt, bool withKTrProj);

        /// <summary>
        /// Objects are identified by raw ids rather than DTOs: kostenartId is required, the other
        /// three ids are nullable, and the contract enforces no order between zeitraumVon and
        /// zeitraumBis.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void ApplyBuchungen(bool fromForecast, bool toForecast, IEnumerable<int> buchungIds, int kostenartId, int? kostenstelleId, int? kostenträgerId, int? projektId, DateTime zeitraumVon, DateTime zeitraumBis);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void ApplyAnfangsbestände(BasisDto target);

        /// <summary>
        /// The elements are typed as PlanungsbuchungDto, the base of ForecastbuchungDto, so callers
        /// must type-test each element to tell the booking kinds apart.
        /// </summary>
        [OperationContract]
        IEnumerable<PlanungsbuchungDto> GetBuchungen(KostenartListDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt);

        /// <summary>
        /// This query and CopyBuchungen share the from/to pair of bases; only the copy declares
        /// faults.
        /// </summary>
        [OperationContract]
        IEnumerable<PlanungsbuchungDto> GetNonTransferableBuchungen(BasisDto from, BasisDto to);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void CopyBuchungen(BasisDto from, BasisDto to, bool setKTrToNullWhenForbidden);

        /// <summary>
        /// Each master data kind follows the same pattern: a preview list with showDeletedItems,
        /// get by id, get empty with a parent and isConcreteType, a save returning an int, and a
        /// delete by id.
        /// </summary>
        [OperationContract]
        ListDto<KostenartPreviewBaseDto> GetKostenartPreviewList(bool showDeletedItems);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        KostenartEditorDto GetKostenart(int id);

        /// <summary>
        /// The GetEmpty operations declare no faults, although they receive a parent object.
        /// </summary>
        [OperationContract]
        KostenartEditorDto GetEmptyKostenart(KontengruppeListDto parent, bool isConcreteType);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveKostenart(KostenartBaseDto kostenartDto);

        /// <summary>
        /// Deletes take only an int id and return nothing; an ObjectInUseFault brings a Message the
        /// client can show.
        /// </summary>
        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteKostenart(int kostenartId);

        [OperationContract]
        ListDto<KostenstellePreviewBaseDto> GetKostenstellePreviewList(bool showDeletedItems);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        KostenstelleEditorDto GetKostenstelle(int id);

        [OperationContract]
        KostenstelleEditorDto GetEmptyKostenstelle(GeschäftsbereichListDto parent, bool isConcreteType);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveKostenstelle(KostenstelleBaseDto kostenstelleDto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteKostenstelle(int kostenstelleId);

        [OperationContract]
        ListDto<KostenträgerPreviewBaseDto> GetKostenträgerPreviewList(bool showDeletedItems);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        KostenträgerEditorDto GetKostenträger(int id);

        [OperationContract]
        KostenträgerEditorDto GetEmptyKostenträger(GeschäftsfeldListDto parent, bool isConcreteType);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveKostenträger(KostenträgerBaseDto kostenträgerDto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteKostenträger(int kostenträgerId);

        /// <summary>
        /// The fully qualified return type is the same BaseObjectsDto that GetBaseObjects returns
        /// through the using directives.
        /// </summary>
        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        Telrovik.BusinessObjects.Business.BaseObjectsDto GetKapazitätBaseObjects(int personId, Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto basis);

        /// <summary>
        /// Permissions are read per person or per group, but saved as PersonPermissionDto or
        /// GroupPermissionDto sequences with the id last.
        /// </summary>
        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        PermissionedObjectsDto GetPermissionedObjectsForPerson(int personId);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        PermissionedObjectsDto GetPermissionedObjectsForGroup(int groupId);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SavePermissionedObjectsForPerson(IEnumerable<PersonPermissionDto> permissions, int personId);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SavePermissionedObjectsForGroup(IEnumerable<GroupPermissionDto> permissions, int groupId);

        /// <summary>
        /// The from and until bounds are nullable; the contract does not state what a null bound
        /// selects.
        /// </summary>
        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        IEnumerable<ObjectWithHistorizedPermissions> GetHistorizedPermissions(int personId, DateTime? from, DateTime? until);

        /// <summary>
        /// Plan and forecast operations alternate here. Both of their deletes take a description
        /// string, while DeleteIstbuchung takes only the id.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SavePlanbuchung(PlanbuchungDto planbuchungPreviewDto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteForecastbuchung(int buchungId, string description);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveForecast(ForecastbuchungDto forecastPreviewDto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeletePlanbuchung(int buchungId, string description);

        /// <summary>
        /// Any IstbuchungDto is accepted, including the UmverteilungPreviewDto subclass, provided
        /// the serializer knows that type.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveIstbuchung(IstbuchungDto istbuchungPreviewDto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteIstbuchung(int buchungId);

        /// <summary>
        /// The keys are BusinessBaseObjectListDto instances created on deserialization, so a client
        /// that looks up its own instance depends on how that type defines equality.
        /// </summary>
        [OperationContract]
        Dictionary<BusinessBaseObjectListDto, int> GetCounts(BasisDto basis, BusinessBaseControllingGroupType groupType, ExpressionNode expression);

        /// <summary>
        /// Results are grouped by two BusinessBaseControllingGroupType values over an int month
        /// range; the contract enforces no range, and the filter is a serialized expression tree.
        /// </summary>
        [OperationContract]
        ControllingValueCollection GetSums(BasisDto basis, BusinessBaseControllingGroupType aGroupType, BusinessBaseControllingGroupType bGroupType, int fromMonth, int untilMonth, ExpressionNode filter);

        /// <summary>
        /// Unlike GetSums, the month bounds here are nullable and groupType comes before basis.
        /// </summary>
        [OperationContract]
        ControllingValueCollection GetKapazitätenSums(BusinessBaseControllingGroupType groupType, BasisDto basis, ExpressionNode filter, int? fromMonth, int? untilMonth, bool withKategorieVerteilung);

        [OperationContract]
        IEnumerable<KapazitätDto> GetKapazitäten(BasisDto basis, ExpressionNode filter, int? fromMonth, int? untilMonth, bool withKategorieVerteilung);

        /// <summary>
        /// The result is keyed by BasisDto, so the key equality caveat of GetCounts applies here
        /// and to GetSteigerungColumnValues.
        /// </summary>
        [OperationContract]
        Dictionary<BasisDto, IEnumerable<PlankommentarDto>> GetKommentare(IEnumerable<BasisDto> basen, bool includeBilanzpositionKommentare);

        [OperationContract]
        Dictionary<BasisDto, IEnumerable<ControllingColumnValue>> GetSteigerungColumnValues(IEnumerable<BasisDto> basen);

        /// <summary>
        /// SaveSteigerung returns nothing, and GetSteigerung looks the value up by kostenartId and
        /// wirtschaftsjahr instead of an object id.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SaveSteigerung(SteigerungDto steigerungDto);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        SteigerungDto GetSteigerung(int kostenartId, int wirtschaftsjahr);

        /// <summary>
        /// SavePlanstand returns an int while SetPlanstand returns nothing, although both take a
        /// PlanstandDto and declare the same faults.
        /// </summary>
        [OperationContract]
        ListDto<PlanstandDto> GetPlanstandList();

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SavePlanstand(PlanstandDto dto);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SetPlanstand(PlanstandDto planstandDto);

        [OperationContract]
        IEnumerable<BasisDto> GetPlanstandTargets();

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SavePlankommentar(PlankommentarDto plankommentarDto);

        /// <summary>
        /// The comment is addressed by a business object and a basis rather than an id.
        /// </summary>
        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeletePlankommentar(BusinessBaseObjectListDto businessBaseObjectListDto, BasisDto basisDto);

        /// <summary>
        /// These import operations are parameterised by BasisDto.BasisType, while ReadImport,
        /// IsParserActive, GetImportParserInfos and GetLastImportDate take none, like their
        /// counterparts in the agents contract.
        /// </summary>
        [OperationContract]
        ImportbuchungListDto GetImportbuchungList(bool showErrorsOnly, BasisDto.BasisType basisType);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveImportbuchung(ImportbuchungDto dto, BasisDto.BasisType basisType);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteImportbuchungen(IEnumerable<int> ids, BasisDto.BasisType basisType);

        [OperationContract]
        void ClearImportList(BasisDto.BasisType basisType);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void AddImportbuchungen(IEnumerable<ImportbuchungDto> importbuchungen, BasisDto.BasisType basisType);

        /// <summary>
        /// ReadImport and WriteImport return nothing, so their state is visible only through
        /// IsImportActive, IsParserActive and AreAllImportbuchungenValid.
        /// </summary>
        [OperationContract]
        void ReadImport(ImportUpload importData);

        [OperationContract]
        void WriteImport(BasisDto.BasisType basisType);

        [OperationContract]
        bool AreAllImportbuchungenValid(BasisDto.BasisType basisType);

        [OperationContract]
        bool IsImportActive(BasisDto.BasisType basisType);

        [OperationContract]
        bool IsParserActive(int timeout);

        [OperationContract]
        IEnumerable<ImportParserInfo> GetImportParserInfos();

        /// <summary>
        /// Import rules are read and saved as one whole sequence, with no per-rule save or delete.
        /// </summary>
        [OperationContract]
        IEnumerable<ImportRule> GetImportRules();

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SaveImportRules(IEnumerable<ImportRule> rules);

        [OperationContract]
        DateTime? GetLastImportDate();

        /// <summary>
        /// count is passed as given, and excludeDeletedItems inverts the showDeletedItems
        /// convention of the list operations.
        /// </summary>
        [OperationContract]
        BuchungSucheListDto SearchBuchungen(ExpressionNode expression, int count, bool excludeDeletedItems);

        [OperationContract]
        IEnumerable<ReportDto> GetStandaloneReports();

        /// <summary>
        /// The two report operations differ only in the extra Dto argument currentObject; the
        /// caller reads the returned Stream and should dispose it.
        /// </summary>
        [OperationContract]
        Stream GetReportWithParameters(string reportName, ReportExportFormatType format, ReportParameterDto[] parameters);

        [OperationContract]
        Stream GetReportForObjectWithParameters(string reportName, ReportExportFormatType format, ReportParameterDto[] parameters, Dto currentObject);

        /// <summary>
        /// The owning object is passed as a plain Dto, so any concrete Dto subclass known to the
        /// serializer can be used.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SaveAccessControlList(AccessControlListDto aclDto, Dto baseDto);

        [OperationContract]
        AccessControlListDto GetAccessControlList(Dto dto);

        /// <summary>
        /// Personalkategorien, Leistungstypen and Steuerschlüssel follow a get-all/save-all pattern
        /// with whole sequences.
        /// </summary>
        [OperationContract]
        IEnumerable<PersonalkategorieDto> GetPersonalkategories();

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SavePersonalkategories(IEnumerable<PersonalkategorieDto> personalkategorien);

        [OperationContract]
        IEnumerable<LeistungstypDto> GetLeistungstyps();

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SaveLeistungstyps(IEnumerable<LeistungstypDto> leistungstyps);

        /// <summary>
        /// Rechnung.SteuerschlüsselDto resolves through the enclosing Telrovik.BusinessObjects
        /// namespace; both getters return the same type, and the contract does not say how their
        /// sets differ.
        /// </summary>
        [OperationContract]
        IEnumerable<Rechnung.SteuerschlüsselDto> GetSteuerschlüssels();

        [OperationContract]
        IEnumerable<Rechnung.SteuerschlüsselDto> GetAllSteuerschlüssels();

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SaveSteuerschlüssels(IEnumerable<Rechnung.SteuerschlüsselDto> steuerschlüssels);

        /// <summary>
        /// Three nullable cost object ids and showDeletedItems narrow the article list; SaveArtikel
        /// and DeleteArtikel follow the usual fault pattern.
        /// </summary>
        [OperationContract]
        Controlling.Finanzcontrolling.Artikel.ArtikelstammListDto GetArtikelList(int? kostenartId, int? kostenstelleId, int? kostenträgerId, bool showDeletedItems);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveArtikel(Controlling.Finanzcontrolling.Artikel.ArtikelDto artikel);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteArtikel(int artikelId);

        /// <summary>
        /// Controlling.Umlagen names resolve relative to Telrovik.BusinessObjects, since this file
        /// has no using directive for that namespace.
        /// </summary>
        [OperationContract]
        Controlling.Umlagen.VerteilungsschlüsselPreviewListDto GetVerteilungsschlüssel(Controlling.Finanzcontrolling.BasisDto basis);

        /// <summary>
        /// Reading or deleting a key needs both its id and its VerteilungsschlüsselType, so an id
        /// alone does not address a key in these calls.
        /// </summary>
        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        Controlling.Umlagen.VerteilungsschlüsselEditorDto GetSingleVerteilungsschlüssel(int schlüsselId, Controlling.Umlagen.VerteilungsschlüsselType type);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteVerteilungsschlüssel(int schlüsselId, Controlling.Umlagen.VerteilungsschlüsselType type);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveVerteilungsschlüssel(Controlling.Umlagen.VerteilungsschlüsselDto verteilungsschlüssel);

        [OperationContract]
        IEnumerable<Controlling.Finanzcontrolling.BasisDto> GetAvailableBasis(Controlling.Umlagen.VerteilungsschlüsselType type);

        [OperationContract]
        Controlling.Umlagen.UmlagePreviewListDto GetUmlagen(Controlling.Finanzcontrolling.BasisDto basis, bool showDeletedItems);

        /// <summary>
        /// GetUmlage and DeleteUmlage take a whole UmlagePreviewDto instead of an id, while
        /// SaveUmlage needs a concrete UmlageDto subclass.
        /// </summary>
        [OperationContract]
        Controlling.Umlagen.UmlageEditorDto GetUmlage(Controlling.Umlagen.UmlagePreviewDto umlage);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveUmlage(Controlling.Umlagen.UmlageDto umlage);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteUmlage(Controlling.Umlagen.UmlagePreviewDto umlage);

        /// <summary>
        /// The check and StartUmlageCalculation take the same pair of bases, the start adds a
        /// Hochrechnung, and only the start declares faults.
        /// </summary>
        [OperationContract]
        Controlling.Umlagen.UmlageCheckResult CheckUmlagenForErrors(Controlling.Finanzcontrolling.BasisDto basis, Controlling.Finanzcontrolling.BasisDto kapazitätenBasis);

        /// <summary>
        /// The start returns nothing, and GetUmlageCalculationStatus takes no basis, so the
        /// returned status names its Basis itself.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void StartUmlageCalculation(Controlling.Finanzcontrolling.BasisDto basis, Controlling.Umlagen.Hochrechnung hochrechnung, Controlling.Finanzcontrolling.BasisDto kapazitätenbasis);

        [OperationContract]
        Controlling.Umlagen.KostenstellenSummeListDto GetNichtUmverteilteKostenstellen(Controlling.Finanzcontrolling.BasisDto basis);

        [OperationContract]
        Controlling.Umlagen.UmlageCalculationStatus GetUmlageCalculationStatus();

        [OperationContract]
        bool IsPersonResponsibleOrSubstitute(int personId);

        /// <summary>
        /// Settings are read and saved as one whole Common.SystemSettingsDto.
        /// </summary>
        [OperationContract]
        Common.SystemSettingsDto GetSettings();

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SaveSettings(Common.SystemSettingsDto settings);

        /// <summary>
        /// SetIsLoggedInAs takes a person and RemoveIsLoggedInAs nothing; neither declares faults,
        /// and GetLoginableUsers returns PersonListDto values of the same type.
        /// </summary>
        [OperationContract]
        void SetIsLoggedInAs(Staff.PersonListDto person);

        [OperationContract]
        void RemoveIsLoggedInAs();

        [OperationContract]
        IEnumerable<Staff.PersonListDto> GetLoginableUsers();

        /// <summary>
        /// The logo comes as a concrete MemoryStream rather than a Stream, so it is held entirely
        /// in memory.
        /// </summary>
        [OperationContract]
        MemoryStream GetLogo();

        /// <summary>
        /// Relocate accepts any Dto and declares the full save fault set.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void Relocate(Common.Dto dto);

        /// <summary>
        /// Verteilungsarten are saved and deleted by int id, while GetUmverteilung and
        /// GetUmverteilungList take a VerteilungsartListDto.
        /// </summary>
        [OperationContract]
        VerteilungsartList GetVerteilungsartList(bool showDeletedItems);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveVerteilungsart(VerteilungsartDto verteilungsart);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteVerteilungsart(int id);

        [OperationContract]
        IEnumerable<VerteilungsartListDto> GetAvailableVerteilungsarten();

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        UmverteilungEditorDto GetUmverteilung(int id, Controlling.IBL.VerteilungsartListDto verteilungsart);

        /// <summary>
        /// The from and until bounds are non-nullable DateTimes, unlike the nullable bounds of the
        /// history queries.
        /// </summary>
        [OperationContract]
        ListDto<UmverteilungPreviewDto> GetUmverteilungList(Controlling.IBL.VerteilungsartListDto verteilungsart, System.DateTime from, System.DateTime until);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveUmverteilung(UmverteilungDto umverteilung);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteUmverteilung(int id);

        /// <summary>
        /// Auftragsart and Auftrag operations mirror the Verteilungsart ones: a list, a get by id,
        /// a save returning an int, a delete by id, and a list of available kinds.
        /// </summary>
        [OperationContract]
        ListDto<Controlling.IBL.AuftragsartPreviewDto> GetAuftragsartList(bool showDeletedItems);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        Controlling.IBL.AuftragsartEditorDto GetAuftragsart(int id);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveAuftragsart(Controlling.IBL.AuftragsartDto dto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteAuftragsart(int id);

        [OperationContract]
        ListDto<Controlling.IBL.AuftragPreviewDto> GetAuftragList(Controlling.IBL.AuftragsartListDto auftragsart, bool includeFinished);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        Controlling.IBL.AuftragEditorDto GetAuftrag(int id, Controlling.IBL.AuftragsartListDto auftragsart);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveAuftrag(Controlling.IBL.AuftragDto dto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteAuftrag(int id);

        [OperationContract]
        IEnumerable<AuftragsartListDto> GetAvailableAuftragsarten();

        /// <summary>
        /// DeleteFile, AddTask and EditTask name the owning object by a plain Dto, whose concrete
        /// type must be known to the serializer.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        AttachedFileInfo UploadFile(AttachmentRemoteFileInfo request);

        [OperationContract]
        AttachmentRemoteFileInfo DownloadFile(AttachmentDownloadRequest request);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteFile(int fileId, Common.Dto entityDto);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        TaskDto AddTask(TaskDto dto, Common.Dto entityDto);

        /// <summary>
        /// newStatus accepts null, and the comment travels separately from the TaskDto.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        TaskDto EditTask(TaskDto dto, Attachments.TaskStatus? newStatus, string comment, Common.Dto entityDto);

        [OperationContract]
        IEnumerable<TaskListItemDto> GetOwnTasks(bool showCreatedTasks, bool showInactiveTasks);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        TaskEditorDto GetTask(int taskId);

        /// <summary>
        /// Only the archive operations declare GenericArchiveFault and
        /// ArchiveDocumentNotFoundFault, and GetDocument takes a Guid token rather than an int id.
        /// </summary>
        [OperationContract, FaultContract(typeof(GenericArchiveFault)), FaultContract(typeof(ArchiveDocumentNotFoundFault))]
        ArchiveData GetArchiveDataForIstbuchung(IstbuchungDto dto);

        [OperationContract, FaultContract(typeof(GenericArchiveFault)), FaultContract(typeof(ArchiveDocumentNotFoundFault))]
        System.IO.Stream GetDocument(Guid token);

        /// <summary>
        /// The query combines a RechnungListQuery with a sort property given by name, a direction
        /// flag, an optional maximum count and optional date bounds.
        /// </summary>
        [OperationContract]
        Telrovik.BusinessObjects.Rechnung.RechnungListDto GetRechnungen(RechnungListQuery rechnungListQuery, string sortPropertyName, bool ascending, int? maxCount, DateTime? minDate, DateTime? maxDate);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        RechnungEditorDto GetRechnung(int id);

        [OperationContract]
        IEnumerable<KontoDto> GetKontoSuggestionList(int? identNr);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        PrüfungInfo GetNextPrüfung(int rechnungId, int? prüfungId);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveRechnung(RechnungDto dto);

        /// <summary>
        /// Only this operation declares DuplicateRechnungTransferredFault; it,
        /// RevertPrüfungsergebnis, SetKreditor and AufteilungWeitergeben all take a modification
        /// timestamp next to the ids.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault)), FaultContract(typeof(DuplicateRechnungTransferredFault))]
        void CreatePrüfungsergebnis(int prüfungId, int objektId, int? aufteilungId, DateTime rechnungModifiedAt, PrüfungsergebnisResult result, string comment);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void RevertPrüfungsergebnis(int prüfungsergebnisId, DateTime rechnungModifiedAt, string comment);

        /// <summary>
        /// deferDate accepts null; RejectRechnung and RestartRechnung take an id and a comment, and
        /// RevertDeferRechnung only the id.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeferRechnung(int rechnungId, string comment, DateTime? deferDate);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void RevertDeferRechnung(int rechnungId);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void RejectRechnung(int rechnungId, string comment);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void RestartRechnung(int rechnungId, string comment);

        /// <summary>
        /// FindKreditors returns full DTOs matched in the fields selected by
        /// KreditorDtoSearchField, while FindKreditorsOfRechnungen returns bare int and string
        /// pairs.
        /// </summary>
        [OperationContract]
        IEnumerable<KreditorDto> FindKreditors(IEnumerable<string> searchTerms, KreditorDtoSearchField searchFields);

        [OperationContract]
        IEnumerable<KeyValuePair<int, string>> FindKreditorsOfRechnungen(IEnumerable<string> searchTerms);

        /// <summary>
        /// SetKreditor also declares OperationPartiallyCompletedFault, so a client calling it must
        /// handle that fault type as well.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault)), FaultContract(typeof(OperationPartiallyCompletedFault))]
        void SetKreditor(int rechnungId, DateTime rechnungModifiedAt, int identNr);

        [OperationContract]
        IEnumerable<EskalationWithNotificationsDto> GetAllEskalations();

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveEskalation(EskalationWithNotificationsDto dto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteEskalation(int id);

        /// <summary>
        /// Raw values are passed instead of an invoice id: zahlungsfrist is a nullable byte and
        /// skontoTage a byte array, so each of those values is limited to 0 to 255.
        /// </summary>
        [OperationContract]
        EskalationDto GetCurrentEskalation(DateTime createdAt, DateTime prüfungChangedAt, byte? zahlungsfrist, byte[] skontoTage);

        /// <summary>
        /// Both kostenstelleId and personId are nullable, and the contract does not require exactly
        /// one of them.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void AufteilungWeitergeben(int aufteilungId, int? kostenstelleId, int? personId, string kommentar, DateTime modifiedAt);

        /// <summary>
        /// The tuple element names Kostenstellen and Persons exist only at compile time; on the
        /// wire the members are the ValueTuple fields Item1 and Item2.
        /// </summary>
        [OperationContract]
        (IEnumerable<KostenstelleListDto> Kostenstellen, IEnumerable<PersonWithAbteilungListDto> Persons) GetWeitergabeTargets();

        [OperationContract]
        NotificationConfiguration GetNotificationConfiguration();

        /// <summary>
        /// Immediate and daily notification settings are saved together in one call.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SaveNotificationConfiguration(NotificationEvents immediateNotifications, NotificationEvents dailyNotifications);

        /// <summary>
        /// GetTags and GetAllTags return the same TagDto type, and SaveTags takes one whole
        /// sequence.
        /// </summary>
        [OperationContract]
        IEnumerable<TagDto> GetTags();

        [OperationContract]
        IEnumerable<TagDto> GetAllTags();

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SaveTags(IEnumerable<TagDto> tags);

        /// <summary>
        /// Editor actions are read and saved per owning Dto.
        /// </summary>
        [OperationContract]
        IEnumerable<EditorActionDto> GetEditorActions(Dto dto);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SaveEditorActions(Dto dto, IEnumerable<EditorActionDto> editorActions);

        /// <summary>
        /// workflowDefinitionId is nullable, and the result is a sequence even when an id is given.
        /// </summary>
        [OperationContract]
        IEnumerable<WorkflowDto> GetWorkflowDefinitions(int? workflowDefinitionId);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SaveWorkflowDefinition(WorkflowDto workflowDto);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        IEnumerable<HistorizedPrüfungPermission> GetHistorizedPrüfungPermissions(int prüfungId, DateTime? from, DateTime? until);

        [OperationContract]
        LoginPersonDto GetCurrentPerson();

        [OperationContract]
        ServerInfo GetServerInfo();

        /// <summary>
        /// ChangePassword returns a bool and also declares the save faults, so a client must handle
        /// both a false result and a fault.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        bool ChangePassword(string oldPassword, string newPassword);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        PersonEditorDto GetPerson(int id);

        [OperationContract]
        Telrovik.BusinessObjects.Authentication.PasswordRequirement GetPasswordRequirements();

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        GroupEditorDto GetGroup(int id);

        /// <summary>
        /// GetBaseObjects takes no arguments, unlike GetKapazitätBaseObjects, which takes a person
        /// and a basis.
        /// </summary>
        [OperationContract]
        BaseObjectsDto GetBaseObjects();

        [OperationContract]
        ListDto<PersonPreviewDto> GetPersonList(bool showDeletedItems);

        [OperationContract]
        IEnumerable<PersonListDto> GetAllActivePeople();

        /// <summary>
        /// The picture is fetched through dedicated request and result types.
        /// </summary>
        [OperationContract]
        Telrovik.BusinessObjects.Staff.PersonPicture GetPersonPicture(Telrovik.BusinessObjects.Staff.PersonPictureRequest request);

        /// <summary>
        /// Saisonkurven and Leistungsgruppen have a list, a save returning an int and a delete by
        /// id, but no get-by-id operation.
        /// </summary>
        [OperationContract]
        ListDto<SaisonkurveDto> GetSaisonkurveList();

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveSaisonkurve(SaisonkurveDto dto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteSaisonkurve(int id);

        [OperationContract]
        ListDto<LeistungsgruppeDto> GetLeistungsgruppeList();

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveLeistungsgruppe(LeistungsgruppeDto dto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteLeistungsgruppe(int id);

        [OperationContract]
        ListDto<GroupPreviewDto> GetGroupPreviewList();

        [OperationContract]
        IEnumerable<GroupListDto> GetAllGroups();

        /// <summary>
        /// The three booking list queries share four cost object filters, a DateTime range, a
        /// nullable finanzpositionId, a Leistungsgruppe, a Leistungstyp and tag ids. The plan and
        /// forecast lists also take a nullable planstandId and showDeletedItems, which the actual
        /// list lacks.
        /// </summary>
        [OperationContract]
        Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.IstbuchungListDto GetIstbuchungList(Telrovik.BusinessObjects.Business.Kostenart.KostenartListBaseDto kostenart, Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListBaseDto kostenstelle, Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListBaseDto kostenträger, Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto projekt, DateTime zeitraumVon, DateTime zeitraumBis, int? finanzpositionId, Telrovik.BusinessObjects.Business.LeistungsgruppeListDto leistungsgruppe, Telrovik.BusinessObjects.Business.LeistungstypDto leistungstyp, IEnumerable<int> tagIds);

        /// <summary>
        /// The plan and forecast lists come back as PlanungsbuchungListDto&lt;T&gt;, each closed
        /// over its own booking type.
        /// </summary>
        [OperationContract]
        Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.PlanungsbuchungListDto<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.PlanbuchungDto> GetPlanbuchungList(Telrovik.BusinessObjects.Business.Kostenart.KostenartListBaseDto kostenart, Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListBaseDto kostenstelle, Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListBaseDto kostenträger, Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto projekt, DateTime zeitraumVon, DateTime zeitraumBis, int? planstandId, int? finanzpositionId, Telrovik.BusinessObjects.Business.LeistungsgruppeListDto leistungsgruppe, Telrovik.BusinessObjects.Business.LeistungstypDto leistungstyp, bool showDeletedItems, IEnumerable<int> tagIds);

        [OperationContract]
        Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.PlanungsbuchungListDto<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ForecastbuchungDto> GetForecastbuchungList(Telrovik.BusinessObjects.Business.Kostenart.KostenartListBaseDto kostenart, Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListBaseDto kostenstelle, Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListBaseDto kostenträger, Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto projekt, DateTime zeitraumVon, DateTime zeitraumBis, int? planstandId, int? finanzpositionId, Telrovik.BusinessObjects.Business.LeistungsgruppeListDto leistungsgruppe, Telrovik.BusinessObjects.Business.LeistungstypDto leistungstyp, bool showDeletedItems, IEnumerable<int> tagIds);

        /// <summary>
        /// Projekt, Bilanzposition and Finanzposition follow the Kostenart master data pattern,
        /// written with fully qualified type names.
        /// </summary>
        [OperationContract]
        Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Business.Projekt.ProjektPreviewBaseDto> GetProjektPreviewList(bool showDeletedItems);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        Telrovik.BusinessObjects.Business.Projekt.ProjektEditorDto GetProjekt(int id);

        [OperationContract]
        Telrovik.BusinessObjects.Business.Projekt.ProjektEditorDto GetEmptyProjekt(Telrovik.BusinessObjects.Business.Projekt.ClusterListDto parent, bool isConcreteType);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveProjekt(Telrovik.BusinessObjects.Business.Projekt.ProjektBaseDto projektDto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteProjekt(int projektId);

        [OperationContract]
        Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionPreviewBaseDto> GetBilanzpositionPreviewList(bool showDeletedItems);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionEditorDto GetBilanzposition(int id);

        [OperationContract]
        Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionEditorDto GetEmptyBilanzposition(Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionsebeneListDto parent, bool isConcreteType);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveBilanzposition(Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionBaseDto bilanzpositionDto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteBilanzposition(int bilanzpositionId);

        [OperationContract]
        Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionPreviewBaseDto> GetFinanzpositionPreviewList(bool showDeletedItems);

        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionEditorDto GetFinanzposition(int id);

        [OperationContract]
        Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionEditorDto GetEmptyFinanzposition(Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionsebeneListDto parent, bool isConcreteType);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveFinanzposition(Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionBaseDto finanzpositionDto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteFinanzposition(int finanzpositionId);

        /// <summary>
        /// Person and group saves return an int and deletes take the id; GetPerson and GetGroup
        /// declare only EntityNotFoundFault.
        /// </summary>
        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SavePerson(Telrovik.BusinessObjects.Staff.PersonDto personDto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeletePerson(int personId);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        int SaveGroup(Telrovik.BusinessObjects.Staff.GroupDto groupDto);

        [OperationContract, FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void DeleteGroup(int groupId);

        /// <summary>
        /// The capacity operations use System.Nullable&lt;T&gt; spellings: quartal is a nullable
        /// byte, and kostenstelleBaseId, from and until are nullable ints.
        /// </summary>
        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätZeitraum> GetKapazitätZeiträume(int personId);

        /// <summary>
        /// The read and SaveKapazitätsverteilungen address the same data by teilzeitblockId, year
        /// and quartal, so a save has to repeat the values used for the read.
        /// </summary>
        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätsverteilungenEditorDto GetKapazitätsverteilungen(int teilzeitblockId, int year, System.Nullable<byte> quartal);

        [OperationContract]
        System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.PersonWithZeiträumeListDto> GetPeopleWithZeiträume(Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto basis, System.Nullable<int> kostenstelleBaseId, System.Nullable<int> from, System.Nullable<int> until, bool includeKategorieVerteilung);

        [OperationContract, FaultContract(typeof(ValidationFault)), FaultContract(typeof(ObjectInUseFault)), FaultContract(typeof(EntityNotFoundFault))]
        void SaveKapazitätsverteilungen(int teilzeitblockId, int year, System.Nullable<byte> quartal, System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.KostenstellenkapazitätDto> kapazitätsverteilungen);

        /// <summary>
        /// EntityNotFoundFault is declared for the personId lookup.
        /// </summary>
        [OperationContract, FaultContract(typeof(EntityNotFoundFault))]
        Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätPersonInfo GetKapazitätPersonInfo(int personId);
    }
}
