/*
 * Exposes a client-side facade over a remote service. Each public method forwards one operation to
 * the object returned by Service.Instance: the blocking variant goes through ExecuteRequest and
 * the Task-returning one through ExecuteRequestAsync. Every method passes a label string and a
 * lambda that calls the identically named method on the supplied client, with the wrapper's own
 * arguments unchanged, so no data is transformed, validated or cached here. Methods come in
 * synchronous/asynchronous pairs grouped by area: login and server info, people and groups,
 * Saisonkurve and Leistungsgruppe maintenance, rights, and Finanzcontrolling booking lists. The
 * class holds no fields, Service.Instance is read afresh on every call, and this code requires no
 * call order between members.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.ServiceClient;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Service = Telrovik.Client.ServiceClient.Service;

namespace Telrovik.BusinessObjects
{
    internal partial class TelrovikServiceWrapper
    {
        #region Basic services

        /// <summary>
        /// The blocking call hands the lambda and the label "GetCurrentPerson" to ExecuteRequest
        /// and passes back whatever it returns. The wrapper adds no handling of its own, so any
        /// exception that ExecuteRequest lets through reaches the caller directly.
        /// </summary>
        public LoginPersonDto GetCurrentPerson()
        {
            // Every label in this class matches the name of the wrapper method it sits in, and the
            // async ones end in Async. When renaming or adding a method, update the string by
            // hand, because the compiler does not check it against the method name.
            return Service.Instance.ExecuteRequest(
                "GetCurrentPerson",
                client => client.GetCurrentPerson());
        }

        /// <summary>
        /// The optional token defaults to null and is given only to ExecuteRequestAsync; the lambda
        /// calls client.GetCurrentPersonAsync() without a token, so the client call receives none
        /// from here. The method is not marked async and returns the Task directly, so an exception
        /// thrown synchronously by ExecuteRequestAsync surfaces at the call site rather than when
        /// the Task is awaited.
        /// </summary>
        public Task<LoginPersonDto> GetCurrentPersonAsync(CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetCurrentPersonAsync",
                client => client.GetCurrentPersonAsync(),
                cancellationToken);
        }

        /// <summary>
        /// Same forwarding shape as GetCurrentPerson, returning the server information object
        /// instead.
        /// </summary>
        public ServerInfo GetServerInfo()
        {
            return Service.Instance.ExecuteRequest(
                "GetServerInfo",
                client => client.GetServerInfo());
        }

        /// <summary>
        /// Async twin of GetServerInfo, following the token and exception rules described for
        /// GetCurrentPersonAsync.
        /// </summary>
        public Task<ServerInfo> GetServerInfoAsync(CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetServerInfoAsync",
                client => client.GetServerInfoAsync(),
                cancellationToken);
        }

        /// <summary>
        /// Both passwords are captured by the lambda and handed to the client exactly as given.
        /// This wrapper performs no null or empty check and no comparison between them, and the
        /// bool result is whatever ExecuteRequest returns from the client call.
        /// </summary>
        public bool ChangePassword(string oldPassword, string newPassword)
        {
            return Service.Instance.ExecuteRequest(
                "ChangePassword",
                client => client.ChangePassword(oldPassword, newPassword));
        }

        /// <summary>
        /// Async twin of ChangePassword. Like every async method here, it forwards the nullable
        /// token only to ExecuteRequestAsync and never into the client call.
        /// </summary>
        public Task<bool> ChangePasswordAsync(string oldPassword, string newPassword, CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "ChangePasswordAsync",
                client => client.ChangePasswordAsync(oldPassword, newPassword),
                cancellationToken);
        }

        #endregion

        #region Personal

        /// <summary>
        /// The id is forwarded unchecked, so zero or negative values reach the client exactly as
        /// passed.
        /// </summary>
        public PersonEditorDto GetPerson(int id)
        {
            return Service.Instance.ExecuteRequest(
                "GetPerson",
                client => client.GetPerson(id));
        }

        public Task<PersonEditorDto> GetPersonAsync(int id, CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetPersonAsync",
                client => client.GetPersonAsync(id),
                cancellationToken);
        }

        /// <summary>
        /// The return type is written fully qualified because the Authentication namespace holding
        /// PasswordRequirement is not among the using directives above.
        /// </summary>
        public Telrovik.BusinessObjects.Authentication.PasswordRequirement GetPasswordRequirements()
        {
            return Service.Instance.ExecuteRequest(
                "GetPasswordRequirements",
                client => client.GetPasswordRequirements());
        }

        public Task<Telrovik.BusinessObjects.Authentication.PasswordRequirement> GetPasswordRequirementsAsync(CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetPasswordRequirementsAsync",
                client => client.GetPasswordRequirementsAsync(),
                cancellationToken);
        }

        /// <summary>
        /// Same id pass-through as GetPerson, returning the group editor data instead.
        /// </summary>
        public GroupEditorDto GetGroup(int id)
        {
            return Service.Instance.ExecuteRequest(
                "GetGroup",
                client => client.GetGroup(id));
        }

        public Task<GroupEditorDto> GetGroupAsync(int id, CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetGroupAsync",
                client => client.GetGroupAsync(id),
                cancellationToken);
        }

        /// <summary>
        /// Takes no arguments; the BaseObjectsDto comes back exactly as ExecuteRequest yields it.
        /// </summary>
        public BaseObjectsDto GetBaseObjects()
        {
            return Service.Instance.ExecuteRequest(
                "GetBaseObjects",
                client => client.GetBaseObjects());
        }

        public Task<BaseObjectsDto> GetBaseObjectsAsync(CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetBaseObjectsAsync",
                client => client.GetBaseObjectsAsync(),
                cancellationToken);
        }

        /// <summary>
        /// showDeletedItems is forwarded as given. The wrapper does no filtering of its own, so
        /// which rows appear for true or false is decided by the client call.
        /// </summary>
        public ListDto<PersonPreviewDto> GetPersonList(bool showDeletedItems)
        {
            return Service.Instance.ExecuteRequest(
                "GetPersonList",
                client => client.GetPersonList(showDeletedItems));
        }

        public Task<ListDto<PersonPreviewDto>> GetPersonListAsync(bool showDeletedItems, CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetPersonListAsync",
                client => client.GetPersonListAsync(showDeletedItems),
                cancellationToken);
        }

        /// <summary>
        /// Returns the IEnumerable exactly as ExecuteRequest yields it. The wrapper neither
        /// materialises nor copies the sequence, so callers that enumerate it more than once get
        /// whatever behaviour the returned sequence has.
        /// </summary>
        public IEnumerable<PersonListDto> GetAllActivePeople()
        {
            return Service.Instance.ExecuteRequest(
                "GetAllActivePeople",
                client => client.GetAllActivePeople());
        }

        /// <summary>
        /// The Task result is the same IEnumerable type as the blocking version, again passed
        /// through without being materialised here.
        /// </summary>
        public Task<IEnumerable<PersonListDto>> GetAllActivePeopleAsync(CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetAllActivePeopleAsync",
                client => client.GetAllActivePeopleAsync(),
                cancellationToken);
        }

        /// <summary>
        /// The request object is forwarded unchanged, with no null check in this wrapper.
        /// </summary>
        public Telrovik.BusinessObjects.Staff.PersonPicture GetPersonPicture(Telrovik.BusinessObjects.Staff.PersonPictureRequest request)
        {
            return Service.Instance.ExecuteRequest(
                "GetPersonPicture",
                client => client.GetPersonPicture(request));
        }

        public Task<Telrovik.BusinessObjects.Staff.PersonPicture> GetPersonPictureAsync(Telrovik.BusinessObjects.Staff.PersonPictureRequest request, CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetPersonPictureAsync",
                client => client.GetPersonPictureAsync(request),
                cancellationToken);
        }

        #endregion
        #region Saisonkurve

        /// <summary>
        /// The Saisonkurve methods form a list, save and delete set; like the Leistungsgruppe set
        /// below, each is a direct forward with no local state.
        /// </summary>
        public ListDto<SaisonkurveDto> GetSaisonkurveList()
        {
            return Service.Instance.ExecuteRequest(
                "GetSaisonkurveList",
                client => client.GetSaisonkurveList());
        }

        public Task<ListDto<SaisonkurveDto>> GetSaisonkurveListAsync(CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetSaisonkurveListAsync",
                client => client.GetSaisonkurveListAsync(),
                cancellationToken);
        }

        /// <summary>
        /// The int returned is whatever the client's SaveSaisonkurve yields, passed back untouched,
        /// and the dto reference is forwarded without validation.
        /// </summary>
        public int SaveSaisonkurve(SaisonkurveDto dto)
        {
            return Service.Instance.ExecuteRequest(
                "SaveSaisonkurve",
                client => client.SaveSaisonkurve(dto));
        }

        public Task<int> SaveSaisonkurveAsync(SaisonkurveDto dto, CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "SaveSaisonkurveAsync",
                client => client.SaveSaisonkurveAsync(dto),
                cancellationToken);
        }

        /// <summary>
        /// This method has the same shape as the others, only written on one line. Because it
        /// returns nothing, any result that ExecuteRequest produces for this lambda is dropped.
        /// </summary>
        public void DeleteSaisonkurve(int id)
        {
            Service.Instance.ExecuteRequest("DeleteSaisonkurve", client => client.DeleteSaisonkurve(id));
        }

        /// <summary>
        /// Returns the non-generic Task from ExecuteRequestAsync, so callers can await only
        /// completion or failure, not a value.
        /// </summary>
        public Task DeleteSaisonkurveAsync(int id, CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync("DeleteSaisonkurveAsync", client => client.DeleteSaisonkurveAsync(id), cancellationToken);
        }

        #endregion
        #region Leistungsgruppe

        /// <summary>
        /// Mirrors the Saisonkurve group one-for-one, with LeistungsgruppeDto in place of
        /// SaisonkurveDto.
        /// </summary>
        public ListDto<LeistungsgruppeDto> GetLeistungsgruppeList()
        {
            return Service.Instance.ExecuteRequest(
                "GetLeistungsgruppeList",
                client => client.GetLeistungsgruppeList());
        }

        public Task<ListDto<LeistungsgruppeDto>> GetLeistungsgruppeListAsync(CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetLeistungsgruppeListAsync",
                client => client.GetLeistungsgruppeListAsync(),
                cancellationToken);
        }

        /// <summary>
        /// As with SaveSaisonkurve, the int comes straight from the client call and the dto is not
        /// inspected here.
        /// </summary>
        public int SaveLeistungsgruppe(LeistungsgruppeDto dto)
        {
            return Service.Instance.ExecuteRequest(
                "SaveLeistungsgruppe",
                client => client.SaveLeistungsgruppe(dto));
        }

        public Task<int> SaveLeistungsgruppeAsync(LeistungsgruppeDto dto, CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "SaveLeistungsgruppeAsync",
                client => client.SaveLeistungsgruppeAsync(dto),
                cancellationToken);
        }

        /// <summary>
        /// Same void, result-dropping pattern as DeleteSaisonkurve.
        /// </summary>
        public void DeleteLeistungsgruppe(int id)
        {
            Service.Instance.ExecuteRequest("DeleteLeistungsgruppe", client => client.DeleteLeistungsgruppe(id));
        }

        public Task DeleteLeistungsgruppeAsync(int id, CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync("DeleteLeistungsgruppeAsync", client => client.DeleteLeistungsgruppeAsync(id), cancellationToken);
        }

        #endregion

        #region Rights

        /// <summary>
        /// Returns the group previews wrapped in ListDto, unlike GetAllGroups below, which returns
        /// a bare IEnumerable of GroupListDto. The two call different client methods and are not
        /// interchangeable.
        /// </summary>
        public ListDto<GroupPreviewDto> GetGroupPreviewList()
        {
            return Service.Instance.ExecuteRequest(
                "GetGroupPreviewList",
                client => client.GetGroupPreviewList());
        }

        public Task<ListDto<GroupPreviewDto>> GetGroupPreviewListAsync(CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetGroupPreviewListAsync",
                client => client.GetGroupPreviewListAsync(),
                cancellationToken);
        }

        /// <summary>
        /// Returns the sequence as given, without materialising it, like GetAllActivePeople.
        /// </summary>
        public IEnumerable<GroupListDto> GetAllGroups()
        {
            return Service.Instance.ExecuteRequest(
                "GetAllGroups",
                client => client.GetAllGroups());
        }

        public Task<IEnumerable<GroupListDto>> GetAllGroupsAsync(CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetAllGroupsAsync",
                client => client.GetAllGroupsAsync(),
                cancellationToken);
        }

        #endregion
        #region Finanzcontrolling

        /// <summary>
        /// Ten filter arguments are forwarded positionally into the client call in declaration
        /// order. The four dimension filters have distinct types, so misordering them fails to
        /// compile. However, zeitraumVon and zeitraumBis are both DateTime, so swapping them
        /// compiles silently. The nullable finanzpositionId and the tagIds sequence are passed as
        /// given, including null. The wrapper never enumerates tagIds, so a lazy sequence is
        /// evaluated, if at all, inside the client call.
        /// </summary>
        public Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.IstbuchungListDto GetIstbuchungList(
            Telrovik.BusinessObjects.Business.Kostenart.KostenartListBaseDto kostenart,
            Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListBaseDto kostenstelle,
            Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListBaseDto kostenträger,
            Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto projekt,
            DateTime zeitraumVon,
            DateTime zeitraumBis,
            int? finanzpositionId,
            Telrovik.BusinessObjects.Business.LeistungsgruppeListDto leistungsgruppe,
            Telrovik.BusinessObjects.Business.LeistungstypDto leistungstyp,
            IEnumerable<int> tagIds)
        {
            // The lambda captures all ten parameters and reads them when ExecuteRequest invokes
            // it. None is reassigned in this method, so the values are exactly those the caller
            // passed.
            return Service.Instance.ExecuteRequest(
                "GetIstbuchungList",
                client => client.GetIstbuchungList(
                    kostenart,
                    kostenstelle,
                    kostenträger,
                    projekt,
                    zeitraumVon,
                    zeitraumBis,
                    finanzpositionId,
                    leistungsgruppe,
                    leistungstyp,
                    tagIds));
        }

        /// <summary>
        /// Same argument list as GetIstbuchungList plus the trailing optional token, which goes
        /// only to ExecuteRequestAsync.
        /// </summary>
        public Task<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.IstbuchungListDto> GetIstbuchungListAsync(
            Telrovik.BusinessObjects.Business.Kostenart.KostenartListBaseDto kostenart,
            Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListBaseDto kostenstelle,
            Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListBaseDto kostenträger,
            Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto projekt,
            DateTime zeitraumVon,
            DateTime zeitraumBis,
            int? finanzpositionId,
            Telrovik.BusinessObjects.Business.LeistungsgruppeListDto leistungsgruppe,
            Telrovik.BusinessObjects.Business.LeistungstypDto leistungstyp,
            IEnumerable<int> tagIds,
            CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetIstbuchungListAsync",
                client => client.GetIstbuchungListAsync(
                    kostenart,
                    kostenstelle,
                    kostenträger,
                    projekt,
                    zeitraumVon,
                    zeitraumBis,
                    finanzpositionId,
                    leistungsgruppe,
                    leistungstyp,
                    tagIds),
                cancellationToken);
        }

        /// <summary>
        /// Adds planstandId and showDeletedItems to the Istbuchung filter set. planstandId and
        /// finanzpositionId are adjacent int? parameters, so mixing up their order in either the
        /// signature or the forwarding call compiles without error. Check both by name when
        /// editing.
        /// </summary>
        public Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.PlanungsbuchungListDto<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.PlanbuchungDto> GetPlanbuchungList(
            Telrovik.BusinessObjects.Business.Kostenart.KostenartListBaseDto kostenart,
            Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListBaseDto kostenstelle,
            Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListBaseDto kostenträger,
            Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto projekt,
            DateTime zeitraumVon,
            DateTime zeitraumBis,
            int? planstandId,
            int? finanzpositionId,
            Telrovik.BusinessObjects.Business.LeistungsgruppeListDto leistungsgruppe,
            Telrovik.BusinessObjects.Business.LeistungstypDto leistungstyp,
            bool showDeletedItems,
            IEnumerable<int> tagIds)
        {
            // The call is positional, so the argument order here must follow the client's
            // GetPlanbuchungList signature exactly.
            return Service.Instance.ExecuteRequest(
                "GetPlanbuchungList",
                client => client.GetPlanbuchungList(
                    kostenart,
                    kostenstelle,
                    kostenträger,
                    projekt,
                    zeitraumVon,
                    zeitraumBis,
                    planstandId,
                    finanzpositionId,
                    leistungsgruppe,
                    leistungstyp,
                    showDeletedItems,
                    tagIds));
        }

        /// <summary>
        /// Async twin with the same twelve filters; the token is the only extra parameter and is
        /// not passed to the client.
        /// </summary>
        public Task<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.PlanungsbuchungListDto<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.PlanbuchungDto>> GetPlanbuchungListAsync(
            Telrovik.BusinessObjects.Business.Kostenart.KostenartListBaseDto kostenart,
            Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListBaseDto kostenstelle,
            Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListBaseDto kostenträger,
            Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto projekt,
            DateTime zeitraumVon,
            DateTime zeitraumBis,
            int? planstandId,
            int? finanzpositionId,
            Telrovik.BusinessObjects.Business.LeistungsgruppeListDto leistungsgruppe,
            Telrovik.BusinessObjects.Business.LeistungstypDto leistungstyp,
            bool showDeletedItems,
            IEnumerable<int> tagIds,
            CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetPlanbuchungListAsync",
                client => client.GetPlanbuchungListAsync(
                    kostenart,
                    kostenstelle,
                    kostenträger,
                    projekt,
                    zeitraumVon,
                    zeitraumBis,
                    planstandId,
                    finanzpositionId,
                    leistungsgruppe,
                    leistungstyp,
                    showDeletedItems,
                    tagIds),
                cancellationToken);
        }

        /// <summary>
        /// Identical parameter list to GetPlanbuchungList. Only the client method and the element
        /// type of the returned PlanungsbuchungListDto differ, with ForecastbuchungDto instead of
        /// PlanbuchungDto. Keeping the two in step therefore means editing all four Plan and
        /// Forecast wrappers.
        /// </summary>
        public Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.PlanungsbuchungListDto<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ForecastbuchungDto> GetForecastbuchungList(
            Telrovik.BusinessObjects.Business.Kostenart.KostenartListBaseDto kostenart,
            Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListBaseDto kostenstelle,
            Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListBaseDto kostenträger,
            Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto projekt,
            DateTime zeitraumVon,
            DateTime zeitraumBis,
            int? planstandId,
            int? finanzpositionId,
            Telrovik.BusinessObjects.Business.LeistungsgruppeListDto leistungsgruppe,
            Telrovik.BusinessObjects.Business.LeistungstypDto leistungstyp,
            bool showDeletedItems,
            IEnumerable<int> tagIds)
        {
            // Forwards the twelve arguments in the same order as GetPlanbuchungList, including the
            // adjacent planstandId and finanzpositionId pair.
            return Service.Instance.ExecuteRequest(
                "GetForecastbuchungList",
                client => client.GetForecastbuchungList(
                    kostenart,
                    kostenstelle,
                    kostenträger,
                    projekt,
                    zeitraumVon,
                    zeitraumBis,
                    planstandId,
                    finanzpositionId,
                    leistungsgruppe,
                    leistungstyp,
                    showDeletedItems,
                    tagIds));
        }

        /// <summary>
        /// Last async wrapper; as throughout, ExecuteRequestAsync consumes the token and the client
        /// call is made without one.
        /// </summary>
        public Task<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.PlanungsbuchungListDto<Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ForecastbuchungDto>> GetForecastbuchungListAsync(
            Telrovik.BusinessObjects.Business.Kostenart.KostenartListBaseDto kostenart,
            Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListBaseDto kostenstelle,
            Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListBaseDto kostenträger,
            Telrovik.BusinessObjects.Business.Projekt.ProjektListBaseDto projekt,
            DateTime zeitraumVon,
            DateTime zeitraumBis,
            int? planstandId,
            int? finanzpositionId,
            Telrovik.BusinessObjects.Business.LeistungsgruppeListDto leistungsgruppe,
            Telrovik.BusinessObjects.Business.LeistungstypDto leistungstyp,
            bool showDeletedItems,
            IEnumerable<int> tagIds,
            CancellationToken? cancellationToken = default)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetForecastbuchungListAsync",
                client => client.GetForecastbuchungListAsync(
                    kostenart,
                    kostenstelle,
                    kostenträger,
                    projekt,
                    zeitraumVon,
                    zeitraumBis,
                    planstandId,
                    finanzpositionId,
                    leistungsgruppe,
                    leistungstyp,
                    showDeletedItems,
                    tagIds),
                cancellationToken);
        }

        #endregion
    }
}
