/*
 * Each public method here passes straight through to a remote client. It gives Service.Instance an
 * operation label and a lambda that calls the client method of the same name with the method's own
 * arguments, then returns whatever comes back. Methods come in pairs: a blocking one built on
 * ExecuteRequest, and a Task-returning one built on ExecuteRequestAsync that also forwards an
 * optional cancellation token. This part of the class holds no fields or state. It adds no call
 * order of its own, and all behaviour beyond forwarding arguments lives in Service and the client.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Client = Telrovik.Client.ServiceClient;
using Service = Telrovik.Client.ServiceClient.Service;

namespace Telrovik.BusinessObjects
{
    partial class TelrovikServiceWrapper
    {
        /// <summary>
        /// The label string repeats the method name exactly, including any Async suffix. A new
        /// wrapper pair should follow the same pattern so that each label keeps matching its
        /// method.
        /// </summary>
        public IEnumerable<Rechnung.SteuerschlüsselDto> GetSteuerschlüssels()
        {
            // This lambda captures nothing. In wrappers that take parameters, the lambda captures
            // the arguments and reads them only when ExecuteRequest invokes it.
            return Service.Instance.ExecuteRequest("GetSteuerschlüssels", client => client.GetSteuerschlüssels());
        }

        /// <summary>
        /// cancellationToken defaults to null and goes to ExecuteRequestAsync unchanged. The
        /// client's own async method is called without a token, so cancellation can act only
        /// through ExecuteRequestAsync.
        /// </summary>
        public Task<IEnumerable<Rechnung.SteuerschlüsselDto>> GetSteuerschlüsselsAsync(System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetSteuerschlüsselsAsync", client => client.GetSteuerschlüsselsAsync(), cancellationToken);
        }

        /// <summary>
        /// This is a separate client operation from GetSteuerschlüssels. The two wrappers differ
        /// only in which client method the lambda calls, and neither filters the result here.
        /// </summary>
        public IEnumerable<Rechnung.SteuerschlüsselDto> GetAllSteuerschlüssels()
        {
            return Service.Instance.ExecuteRequest("GetAllSteuerschlüssels", client => client.GetAllSteuerschlüssels());
        }

        public Task<IEnumerable<Rechnung.SteuerschlüsselDto>> GetAllSteuerschlüsselsAsync(System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetAllSteuerschlüsselsAsync", client => client.GetAllSteuerschlüsselsAsync(), cancellationToken);
        }

        /// <summary>
        /// The sequence is forwarded as given and is not copied or materialised here. A lazy
        /// IEnumerable is therefore enumerated only where the client consumes it.
        /// </summary>
        public void SaveSteuerschlüssels(IEnumerable<Rechnung.SteuerschlüsselDto> steuerschlüssels)
        {
            Service.Instance.ExecuteRequest("SaveSteuerschlüssels", client => client.SaveSteuerschlüssels(steuerschlüssels));
        }

        /// <summary>
        /// The returned Task has no result. Awaiting it is the only way a caller learns from this
        /// wrapper that the save completed or failed.
        /// </summary>
        public Task SaveSteuerschlüsselsAsync(IEnumerable<Rechnung.SteuerschlüsselDto> steuerschlüssels, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("SaveSteuerschlüsselsAsync", client => client.SaveSteuerschlüsselsAsync(steuerschlüssels), cancellationToken);
        }

        /// <summary>
        /// The three nullable ids are passed through as they are, null included. For example,
        /// GetArtikelList(null, 5, null, false) sends exactly those four values. How a null id acts
        /// as a filter is decided past this wrapper.
        /// </summary>
        public Controlling.Finanzcontrolling.Artikel.ArtikelstammListDto GetArtikelList(int? kostenartId, int? kostenstelleId, int? kostenträgerId, bool showDeletedItems)
        {
            return Service.Instance.ExecuteRequest("GetArtikelList", client => client.GetArtikelList(kostenartId, kostenstelleId, kostenträgerId, showDeletedItems));
        }

        public Task<Controlling.Finanzcontrolling.Artikel.ArtikelstammListDto> GetArtikelListAsync(int? kostenartId, int? kostenstelleId, int? kostenträgerId, bool showDeletedItems, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetArtikelListAsync", client => client.GetArtikelListAsync(kostenartId, kostenstelleId, kostenträgerId, showDeletedItems), cancellationToken);
        }

        /// <summary>
        /// The int from the client is returned without being inspected, and it is not written back
        /// into the artikel object the caller passed in.
        /// </summary>
        public int SaveArtikel(Controlling.Finanzcontrolling.Artikel.ArtikelDto artikel)
        {
            return Service.Instance.ExecuteRequest("SaveArtikel", client => client.SaveArtikel(artikel));
        }

        public Task<int> SaveArtikelAsync(Controlling.Finanzcontrolling.Artikel.ArtikelDto artikel, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("SaveArtikelAsync", client => client.SaveArtikelAsync(artikel), cancellationToken);
        }

        /// <summary>
        /// artikelId is not checked here, so zero or a negative id reaches the client unchanged.
        /// </summary>
        public void DeleteArtikel(int artikelId)
        {
            Service.Instance.ExecuteRequest("DeleteArtikel", client => client.DeleteArtikel(artikelId));
        }

        public Task DeleteArtikelAsync(int artikelId, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("DeleteArtikelAsync", client => client.DeleteArtikelAsync(artikelId), cancellationToken);
        }

        /// <summary>
        /// The BasisDto is handed over by reference through the lambda's capture. Changing it on
        /// another thread before the request reads it would change what is sent.
        /// </summary>
        public Controlling.Umlagen.VerteilungsschlüsselPreviewListDto GetVerteilungsschlüssel(Controlling.Finanzcontrolling.BasisDto basis)
        {
            return Service.Instance.ExecuteRequest("GetVerteilungsschlüssel", client => client.GetVerteilungsschlüssel(basis));
        }

        public Task<Controlling.Umlagen.VerteilungsschlüsselPreviewListDto> GetVerteilungsschlüsselAsync(Controlling.Finanzcontrolling.BasisDto basis, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetVerteilungsschlüsselAsync", client => client.GetVerteilungsschlüsselAsync(basis), cancellationToken);
        }

        /// <summary>
        /// schlüsselId and type are forwarded together. This wrapper does not check that the id
        /// belongs to that type.
        /// </summary>
        public Controlling.Umlagen.VerteilungsschlüsselEditorDto GetSingleVerteilungsschlüssel(int schlüsselId, Controlling.Umlagen.VerteilungsschlüsselType type)
        {
            return Service.Instance.ExecuteRequest("GetSingleVerteilungsschlüssel", client => client.GetSingleVerteilungsschlüssel(schlüsselId, type));
        }

        public Task<Controlling.Umlagen.VerteilungsschlüsselEditorDto> GetSingleVerteilungsschlüsselAsync(int schlüsselId, Controlling.Umlagen.VerteilungsschlüsselType type, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetSingleVerteilungsschlüsselAsync", client => client.GetSingleVerteilungsschlüsselAsync(schlüsselId, type), cancellationToken);
        }

        /// <summary>
        /// Delete takes the same id-and-type pair as GetSingleVerteilungsschlüssel. A caller can
        /// reuse the pair it loaded with.
        /// </summary>
        public void DeleteVerteilungsschlüssel(int schlüsselId, Controlling.Umlagen.VerteilungsschlüsselType type)
        {
            Service.Instance.ExecuteRequest("DeleteVerteilungsschlüssel", client => client.DeleteVerteilungsschlüssel(schlüsselId, type));
        }

        public Task DeleteVerteilungsschlüsselAsync(int schlüsselId, Controlling.Umlagen.VerteilungsschlüsselType type, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("DeleteVerteilungsschlüsselAsync", client => client.DeleteVerteilungsschlüsselAsync(schlüsselId, type), cancellationToken);
        }

        /// <summary>
        /// The save takes a VerteilungsschlüsselDto, while GetSingleVerteilungsschlüssel returns a
        /// VerteilungsschlüsselEditorDto. No conversion happens here, so callers must supply the
        /// save type themselves.
        /// </summary>
        public int SaveVerteilungsschlüssel(Controlling.Umlagen.VerteilungsschlüsselDto verteilungsschlüssel)
        {
            return Service.Instance.ExecuteRequest("SaveVerteilungsschlüssel", client => client.SaveVerteilungsschlüssel(verteilungsschlüssel));
        }

        public Task<int> SaveVerteilungsschlüsselAsync(Controlling.Umlagen.VerteilungsschlüsselDto verteilungsschlüssel, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("SaveVerteilungsschlüsselAsync", client => client.SaveVerteilungsschlüsselAsync(verteilungsschlüssel), cancellationToken);
        }

        /// <summary>
        /// The type value is forwarded as is. The resulting BasisDto items are the kind of object
        /// GetVerteilungsschlüssel, GetUmlagen and the calculation methods below take as their
        /// basis argument.
        /// </summary>
        public IEnumerable<Controlling.Finanzcontrolling.BasisDto> GetAvailableBasis(Controlling.Umlagen.VerteilungsschlüsselType type)
        {
            return Service.Instance.ExecuteRequest("GetAvailableBasis", client => client.GetAvailableBasis(type));
        }

        public Task<IEnumerable<Controlling.Finanzcontrolling.BasisDto>> GetAvailableBasisAsync(Controlling.Umlagen.VerteilungsschlüsselType type, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetAvailableBasisAsync", client => client.GetAvailableBasisAsync(type), cancellationToken);
        }

        /// <summary>
        /// showDeletedItems is forwarded untouched, just as in GetArtikelList. Whether deleted
        /// entries appear depends on the flag alone, not on anything in this class.
        /// </summary>
        public Controlling.Umlagen.UmlagePreviewListDto GetUmlagen(Controlling.Finanzcontrolling.BasisDto basis, bool showDeletedItems)
        {
            return Service.Instance.ExecuteRequest("GetUmlagen", client => client.GetUmlagen(basis, showDeletedItems));
        }

        public Task<Controlling.Umlagen.UmlagePreviewListDto> GetUmlagenAsync(Controlling.Finanzcontrolling.BasisDto basis, bool showDeletedItems, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetUmlagenAsync", client => client.GetUmlagenAsync(basis, showDeletedItems), cancellationToken);
        }

        /// <summary>
        /// GetUmlage and DeleteUmlage take a whole UmlagePreviewDto, such as one from
        /// GetUmlagenAsync, rather than an id. The preview object is passed to the client exactly
        /// as the caller holds it.
        /// </summary>
        public Controlling.Umlagen.UmlageEditorDto GetUmlage(Controlling.Umlagen.UmlagePreviewDto umlage)
        {
            return Service.Instance.ExecuteRequest("GetUmlage", client => client.GetUmlage(umlage));
        }

        public Task<Controlling.Umlagen.UmlageEditorDto> GetUmlageAsync(Controlling.Umlagen.UmlagePreviewDto umlage, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetUmlageAsync", client => client.GetUmlageAsync(umlage), cancellationToken);
        }

        /// <summary>
        /// The save takes an UmlageDto, which is a different type from the UmlageEditorDto that
        /// GetUmlage returns. The int result is passed back unread.
        /// </summary>
        public int SaveUmlage(Controlling.Umlagen.UmlageDto umlage)
        {
            return Service.Instance.ExecuteRequest("SaveUmlage", client => client.SaveUmlage(umlage));
        }

        public Task<int> SaveUmlageAsync(Controlling.Umlagen.UmlageDto umlage, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("SaveUmlageAsync", client => client.SaveUmlageAsync(umlage), cancellationToken);
        }

        public void DeleteUmlage(Controlling.Umlagen.UmlagePreviewDto umlage)
        {
            Service.Instance.ExecuteRequest("DeleteUmlage", client => client.DeleteUmlage(umlage));
        }

        public Task DeleteUmlageAsync(Controlling.Umlagen.UmlagePreviewDto umlage, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("DeleteUmlageAsync", client => client.DeleteUmlageAsync(umlage), cancellationToken);
        }

        /// <summary>
        /// Both parameters are BasisDto, so swapping basis and kapazitätenBasis still compiles. The
        /// order given here, basis first, must match what the client method expects.
        /// </summary>
        public Controlling.Umlagen.UmlageCheckResult CheckUmlagenForErrors(Controlling.Finanzcontrolling.BasisDto basis, Controlling.Finanzcontrolling.BasisDto kapazitätenBasis)
        {
            return Service.Instance.ExecuteRequest("CheckUmlagenForErrors", client => client.CheckUmlagenForErrors(basis, kapazitätenBasis));
        }

        public Task<Controlling.Umlagen.UmlageCheckResult> CheckUmlagenForErrorsAsync(Controlling.Finanzcontrolling.BasisDto basis, Controlling.Finanzcontrolling.BasisDto kapazitätenBasis, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("CheckUmlagenForErrorsAsync", client => client.CheckUmlagenForErrorsAsync(basis, kapazitätenBasis), cancellationToken);
        }

        /// <summary>
        /// The same ordering caution applies: basis comes first and kapazitätenbasis last, with
        /// hochrechnung between them. Both basis arguments share a type, so the compiler will not
        /// catch them being swapped.
        /// </summary>
        public void StartUmlageCalculation(Controlling.Finanzcontrolling.BasisDto basis, Controlling.Umlagen.Hochrechnung hochrechnung, Controlling.Finanzcontrolling.BasisDto kapazitätenbasis)
        {
            // The wrapper returns as soon as ExecuteRequest returns. Nothing here links this call
            // to GetUmlageCalculationStatus, so any waiting or polling is left to callers.
            Service.Instance.ExecuteRequest("StartUmlageCalculation", client => client.StartUmlageCalculation(basis, hochrechnung, kapazitätenbasis));
        }

        public Task StartUmlageCalculationAsync(Controlling.Finanzcontrolling.BasisDto basis, Controlling.Umlagen.Hochrechnung hochrechnung, Controlling.Finanzcontrolling.BasisDto kapazitätenbasis, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("StartUmlageCalculationAsync", client => client.StartUmlageCalculationAsync(basis, hochrechnung, kapazitätenbasis), cancellationToken);
        }

        public Controlling.Umlagen.KostenstellenSummeListDto GetNichtUmverteilteKostenstellen(Controlling.Finanzcontrolling.BasisDto basis)
        {
            return Service.Instance.ExecuteRequest("GetNichtUmverteilteKostenstellen", client => client.GetNichtUmverteilteKostenstellen(basis));
        }

        public Task<Controlling.Umlagen.KostenstellenSummeListDto> GetNichtUmverteilteKostenstellenAsync(Controlling.Finanzcontrolling.BasisDto basis, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetNichtUmverteilteKostenstellenAsync", client => client.GetNichtUmverteilteKostenstellenAsync(basis), cancellationToken);
        }

        /// <summary>
        /// No status is cached in this class. Each call, sync or async, reaches the client again.
        /// </summary>
        public Controlling.Umlagen.UmlageCalculationStatus GetUmlageCalculationStatus()
        {
            return Service.Instance.ExecuteRequest("GetUmlageCalculationStatus", client => client.GetUmlageCalculationStatus());
        }

        public Task<Controlling.Umlagen.UmlageCalculationStatus> GetUmlageCalculationStatusAsync(System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetUmlageCalculationStatusAsync", client => client.GetUmlageCalculationStatusAsync(), cancellationToken);
        }
        /// <summary>
        /// The bool from the client is returned unaltered. personId is not validated here.
        /// </summary>
        public bool IsPersonResponsibleOrSubstitute(int personId)
        {
            return Service.Instance.ExecuteRequest("IsPersonResponsibleOrSubstitute", client => client.IsPersonResponsibleOrSubstitute(personId));
        }

        public Task<bool> IsPersonResponsibleOrSubstituteAsync(int personId, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("IsPersonResponsibleOrSubstituteAsync", client => client.IsPersonResponsibleOrSubstituteAsync(personId), cancellationToken);
        }

        /// <summary>
        /// Settings are not cached here. Each GetSettings call goes through ExecuteRequest, and a
        /// SaveSettings call does not update any local copy.
        /// </summary>
        public Common.SystemSettingsDto GetSettings()
        {
            return Service.Instance.ExecuteRequest("GetSettings", client => client.GetSettings());
        }

        public Task<Common.SystemSettingsDto> GetSettingsAsync(System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetSettingsAsync", client => client.GetSettingsAsync(), cancellationToken);
        }

        /// <summary>
        /// The DTO is forwarded whole. Fields the caller left unchanged are sent along with the
        /// changed ones, because no diff is computed here.
        /// </summary>
        public void SaveSettings(Common.SystemSettingsDto settings)
        {
            Service.Instance.ExecuteRequest("SaveSettings", client => client.SaveSettings(settings));
        }

        public Task SaveSettingsAsync(Common.SystemSettingsDto settings, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("SaveSettingsAsync", client => client.SaveSettingsAsync(settings), cancellationToken);
        }

        /// <summary>
        /// SetIsLoggedInAs and RemoveIsLoggedInAs only forward to the client. This class keeps no
        /// record of the current person, so pairing the two calls is up to callers.
        /// </summary>
        public void SetIsLoggedInAs(Staff.PersonListDto person)
        {
            Service.Instance.ExecuteRequest("SetIsLoggedInAs", client => client.SetIsLoggedInAs(person));
        }

        public Task SetIsLoggedInAsAsync(Staff.PersonListDto person, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("SetIsLoggedInAsAsync", client => client.SetIsLoggedInAsAsync(person), cancellationToken);
        }

        public void RemoveIsLoggedInAs()
        {
            Service.Instance.ExecuteRequest("RemoveIsLoggedInAs", client => client.RemoveIsLoggedInAs());
        }

        public Task RemoveIsLoggedInAsAsync(System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("RemoveIsLoggedInAsAsync", client => client.RemoveIsLoggedInAsAsync(), cancellationToken);
        }

        /// <summary>
        /// The sequence from the client is returned as it arrives and is not copied or enumerated
        /// here.
        /// </summary>
        public IEnumerable<Staff.PersonListDto> GetLoginableUsers()
        {
            return Service.Instance.ExecuteRequest("GetLoginableUsers", client => client.GetLoginableUsers());
        }

        public Task<IEnumerable<Staff.PersonListDto>> GetLoginableUsersAsync(System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetLoginableUsersAsync", client => client.GetLoginableUsersAsync(), cancellationToken);
        }

        /// <summary>
        /// The MemoryStream is returned exactly as the client yields it, with no copy or rewind
        /// here. It is IDisposable, so the caller that receives it is the one left to dispose it.
        /// </summary>
        public MemoryStream GetLogo()
        {
            return Service.Instance.ExecuteRequest("GetLogo", client => client.GetLogo());
        }

        /// <summary>
        /// The async variant hands over the same kind of stream once the Task completes. The same
        /// disposal duty falls on the awaiting caller.
        /// </summary>
        public Task<MemoryStream> GetLogoAsync(System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetLogoAsync", client => client.GetLogoAsync(), cancellationToken);
        }
    }
}
