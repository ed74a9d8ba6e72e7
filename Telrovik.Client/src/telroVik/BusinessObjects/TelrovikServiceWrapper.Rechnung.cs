/*
 * Forwards each Rechnung, Prüfung, Kreditor, Eskalation, Weitergabe, notification, tag and
 * editor-action operation to a remote service client and adds no logic of its own. Most operations
 * come as a pair: a synchronous method hands a lambda to Service.Instance.ExecuteRequest, and an
 * Async method hands a lambda plus an optional cancellation token to ExecuteRequestAsync. Each
 * lambda receives an ITelrovikServiceAsync client and calls the matching client method with the
 * wrapper's arguments in the same order. The first argument is always the wrapper method's own
 * name as a string. This part of the class holds no state, and every call goes through the static
 * Service.Instance, so anything done around a request, including use of the token, is decided
 * there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Editor;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Rechnung.Eskalation;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.ServiceClient;

namespace Telrovik.BusinessObjects;

internal partial class TelrovikServiceWrapper
{
    #region GetDocumentAsync

    /// <summary>
    /// This operation exists only in async form; the token defaults to null, and the Stream
    /// produced by the client call is handed back as it is.
    /// </summary>
    public Task<Stream> GetDocumentAsync(Guid token, CancellationToken? cancellationToken = null)
    {
        // The cancellation token goes to ExecuteRequestAsync, not to client.GetDocumentAsync, so
        // any cancellation is applied by Service.Instance around the client call and not inside
        // it; every Async method below follows the same pattern.
        return Service.Instance.ExecuteRequestAsync("GetDocumentAsync",
                                                    (ITelrovikServiceAsync client) => client.GetDocumentAsync(token),
                                                    cancellationToken);
    }

    #endregion

    #region GetRechnungenAsync

    /// <summary>
    /// All filter and sort arguments are optional and are forwarded as they are; for example
    /// GetRechnungen(query) sends (query, null, true, null, null, null), so the meaning of a null
    /// sort property, count or date bound is left to the client call.
    /// </summary>
    public Telrovik.BusinessObjects.Rechnung.RechnungListDto? GetRechnungen(RechnungListQuery rechnungListQuery, string? sortPropertyName = null,
                                                                       bool ascending = true, int? maxCount = null, DateTime? minDate = null, DateTime? maxDate = null)
    {
        // The lambda captures the rechnungListQuery reference, so the client receives the same
        // query object the caller passed and not a snapshot of it.
        return Service.Instance.ExecuteRequest("GetRechnungen",
                                               (ITelrovikServiceAsync client) => client.GetRechnungen(rechnungListQuery, sortPropertyName, ascending, maxCount, minDate, maxDate));
    }

    /// <summary>
    /// Takes the same arguments and defaults as GetRechnungen, plus a cancellation token that
    /// defaults to null.
    /// </summary>
    public Task<Telrovik.BusinessObjects.Rechnung.RechnungListDto?> GetRechnungenAsync(RechnungListQuery rechnungListQuery, string? sortPropertyName = null,
                                                                              bool ascending = true, int? maxCount = null, DateTime? minDate = null, DateTime? maxDate = null, CancellationToken? cancellationToken = null)
    {
        // client.GetRechnungenAsync itself receives no token, only the six query arguments.
        return Service.Instance.ExecuteRequestAsync("GetRechnungenAsync",
                                                    (ITelrovikServiceAsync client) => client.GetRechnungenAsync(rechnungListQuery, sortPropertyName, ascending, maxCount, minDate, maxDate),
                                                    cancellationToken);
    }

    #endregion

    #region GetRechnungAsync

    /// <summary>
    /// The return type is nullable, so callers must check for null before using the
    /// RechnungEditorDto.
    /// </summary>
    public RechnungEditorDto? GetRechnung(int id)
    {
        // Nothing here checks id; a zero or negative value is forwarded like any other.
        return Service.Instance.ExecuteRequest("GetRechnung",
                                               (ITelrovikServiceAsync client) => client.GetRechnung(id));
    }

    /// <summary>
    /// The async form of GetRechnung, resolving to the same nullable RechnungEditorDto.
    /// </summary>
    public Task<RechnungEditorDto?> GetRechnungAsync(int id, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("GetRechnungAsync",
                                                    (ITelrovikServiceAsync client) => client.GetRechnungAsync(id),
                                                    cancellationToken);
    }

    #endregion

    #region GetKontoSuggestionListAsync

    /// <summary>
    /// identNr is nullable and is forwarded even when null; what a null identNr yields is decided
    /// by the client call.
    /// </summary>
    public IEnumerable<KontoDto>? GetKontoSuggestionList(int? identNr)
    {
        return Service.Instance.ExecuteRequest("GetKontoSuggestionList",
                                               (ITelrovikServiceAsync client) => client.GetKontoSuggestionList(identNr));
    }

    /// <summary>
    /// The task resolves to a nullable sequence, so an awaited result still needs a null check.
    /// </summary>
    public Task<IEnumerable<KontoDto>?> GetKontoSuggestionListAsync(int? identNr, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("GetKontoSuggestionListAsync",
                                                            (ITelrovikServiceAsync client) => client.GetKontoSuggestionListAsync(identNr),
                                                            cancellationToken);
    }

    #endregion

    #region GetNextPrüfung

    /// <summary>
    /// prüfungId defaults to null, so GetNextPrüfung(5) forwards (5, null) to the client.
    /// </summary>
    public PrüfungInfo? GetNextPrüfung(int rechnungId, int? prüfungId = null)
    {
        return Service.Instance.ExecuteRequest("GetNextPrüfung",
                                               (ITelrovikServiceAsync client) => client.GetNextPrüfung(rechnungId, prüfungId));
    }

    /// <summary>
    /// Uses the same defaults as GetNextPrüfung; GetNextPrüfungAsync(5) forwards (5, null).
    /// </summary>
    public Task<PrüfungInfo?> GetNextPrüfungAsync(int rechnungId, int? prüfungId = null, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("GetNextPrüfungAsync",
                                                    (ITelrovikServiceAsync client) => client.GetNextPrüfungAsync(rechnungId, prüfungId),
                                                    cancellationToken);
    }

    #endregion

    #region SaveRechnungAsync

    /// <summary>
    /// Returns the int produced by client.SaveRechnung as it is; this method neither reads nor
    /// alters dto.
    /// </summary>
    public int SaveRechnung(RechnungDto dto)
    {
        // The lambda holds the same dto object, not a copy, so any change the client call makes to
        // it would be visible to the caller.
        return Service.Instance.ExecuteRequest("SaveRechnung",
                                               (ITelrovikServiceAsync client) => client.SaveRechnung(dto));
    }

    /// <summary>
    /// Unlike the Task? returned by the methods that produce no value, this return type is a
    /// non-nullable Task&lt;int&gt;.
    /// </summary>
    public Task<int> SaveRechnungAsync(RechnungDto dto, CancellationToken? cancellationToken = null)
    {
        // Because the lambda holds the dto object itself, changes a caller makes to it before the
        // request runs may be seen by the client call.
        return Service.Instance.ExecuteRequestAsync("SaveRechnungAsync",
                                                    (ITelrovikServiceAsync client) => client.SaveRechnungAsync(dto),
                                                    cancellationToken);
    }

    #endregion

    #region CreatePrüfungsergebnisAsync

    /// <summary>
    /// Every argument is forwarded in order; rechnungModifiedAt is supplied by the caller and
    /// passed on unchanged, and this method does not look it up.
    /// </summary>
    public void CreatePrüfungsergebnis(int prüfungId, int objektId, int? aufteilungId, DateTime rechnungModifiedAt, PrüfungsergebnisResult result, string? comment)
    {
        // No value is returned; the request is made for its effect, and a failure surfaces however
        // ExecuteRequest reports it.
        Service.Instance.ExecuteRequest("CreatePrüfungsergebnis",
                                        (ITelrovikServiceAsync client) => client.CreatePrüfungsergebnis(prüfungId, objektId, aufteilungId, rechnungModifiedAt, result, comment));
    }

    /// <summary>
    /// The return type is Task?, and awaiting a null task throws NullReferenceException, so a
    /// caller should check the result for null before awaiting it.
    /// </summary>
    public Task? CreatePrüfungsergebnisAsync(int prüfungId, int objektId, int? aufteilungId, DateTime rechnungModifiedAt, PrüfungsergebnisResult result, string? comment, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("CreatePrüfungsergebnisAsync",
                                                    (ITelrovikServiceAsync client) => client.CreatePrüfungsergebnisAsync(prüfungId, objektId, aufteilungId, rechnungModifiedAt, result, comment),
                                                    cancellationToken);
    }

    #endregion

    #region RevertPrüfungsergebnisAsync

    /// <summary>
    /// Identifies the entry to revert by its own prüfungsergebnisId, whereas CreatePrüfungsergebnis
    /// takes prüfungId, objektId and aufteilungId.
    /// </summary>
    public void RevertPrüfungsergebnis(int prüfungsergebnisId, DateTime rechnungModifiedAt, string? comment)
    {
        Service.Instance.ExecuteRequest("RevertPrüfungsergebnis",
                                        (ITelrovikServiceAsync client) => client.RevertPrüfungsergebnis(prüfungsergebnisId, rechnungModifiedAt, comment));
    }

    /// <summary>
    /// Like the other Task? methods, the result should be checked for null before it is awaited.
    /// </summary>
    public Task? RevertPrüfungsergebnisAsync(int prüfungsergebnisId, DateTime rechnungModifiedAt, string? comment, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("RevertPrüfungsergebnisAsync",
                                                    (ITelrovikServiceAsync client) => client.RevertPrüfungsergebnisAsync(prüfungsergebnisId, rechnungModifiedAt, comment),
                                                    cancellationToken);
    }

    #endregion

    #region DeferRechnung*

    /// <summary>
    /// comment and deferDate may both be null and are then forwarded as null; this method requires
    /// neither of them.
    /// </summary>
    public void DeferRechnung(int rechnungId, string? comment, DateTime? deferDate)
    {
        Service.Instance.ExecuteRequest("DeferRechnung",
                                        (ITelrovikServiceAsync client) => client.DeferRechnung(rechnungId, comment, deferDate));
    }

    /// <summary>
    /// Forwards the same three arguments as DeferRechnung in the same order.
    /// </summary>
    public Task? DeferRechnungAsync(int rechnungId, string? comment, DateTime? deferDate, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("DeferRechnungAsync",
                                                    (ITelrovikServiceAsync client) => client.DeferRechnungAsync(rechnungId, comment, deferDate),
                                                    cancellationToken);
    }

    /// <summary>
    /// Takes only the rechnungId; unlike DeferRechnung it sends no comment or date.
    /// </summary>
    public void RevertDeferRechnung(int rechnungId)
    {
        Service.Instance.ExecuteRequest("RevertDeferRechnung",
                                        (ITelrovikServiceAsync client) => client.RevertDeferRechnung(rechnungId));
    }

    public Task? RevertDeferRechnungAsync(int rechnungId, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("RevertDeferRechnungAsync",
                                                    (ITelrovikServiceAsync client) => client.RevertDeferRechnungAsync(rechnungId),
                                                    cancellationToken);
    }

    #endregion

    #region RejectRechnungAsync

    /// <summary>
    /// comment is declared non-nullable, but that annotation is checked only at compile time, and
    /// this method does not test it before forwarding.
    /// </summary>
    public void RejectRechnung(int rechnungId, string comment)
    {
        Service.Instance.ExecuteRequest("RejectRechnung",
                                        (ITelrovikServiceAsync client) => client.RejectRechnung(rechnungId, comment));
    }

    /// <summary>
    /// Same arguments as RejectRechnung, with the same unchecked comment.
    /// </summary>
    public Task? RejectRechnungAsync(int rechnungId, string comment, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("RejectRechnungAsync",
                                                    (ITelrovikServiceAsync client) => client.RejectRechnungAsync(rechnungId, comment),
                                                    cancellationToken);
    }

    #endregion

    #region RestartRechnungAsync

    /// <summary>
    /// Has the same shape as RejectRechnung, an id and a non-nullable comment, and forwards both
    /// without checks.
    /// </summary>
    public void RestartRechnung(int rechnungId, string comment)
    {
        Service.Instance.ExecuteRequest("RestartRechnung",
                                        (ITelrovikServiceAsync client) => client.RestartRechnung(rechnungId, comment));
    }

    /// <summary>
    /// The async form passes the same two arguments to client.RestartRechnungAsync.
    /// </summary>
    public Task? RestartRechnungAsync(int rechnungId, string comment, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("RestartRechnungAsync",
                                                    (ITelrovikServiceAsync client) => client.RestartRechnungAsync(rechnungId, comment),
                                                    cancellationToken);
    }

    #endregion

    #region FindKreditorsAsync

    /// <summary>
    /// searchTerms is passed on as the same IEnumerable without being enumerated here, so a lazy
    /// sequence is first read when the client call reads it.
    /// </summary>
    public IEnumerable<KreditorDto>? FindKreditors(IEnumerable<string> searchTerms, KreditorDtoSearchField searchFields)
    {
        // searchFields is forwarded as a single value; this method neither combines nor checks it.
        return Service.Instance.ExecuteRequest("FindKreditors",
                                               (ITelrovikServiceAsync client) => client.FindKreditors(searchTerms, searchFields));
    }

    public Task<IEnumerable<KreditorDto>?> FindKreditorsAsync(IEnumerable<string> searchTerms, KreditorDtoSearchField searchFields, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("FindKreditorsAsync",
                                                            (ITelrovikServiceAsync client) => client.FindKreditorsAsync(searchTerms, searchFields),
                                                            cancellationToken);
    }

    #endregion

    #region FindKreditorsOfRechnungenAsync

    /// <summary>
    /// The result holds int and string pairs, not KreditorDto objects, so callers get only a key
    /// and a text for each entry.
    /// </summary>
    public IEnumerable<KeyValuePair<int, string>>? FindKreditorsOfRechnungen(IEnumerable<string> searchTerms)
    {
        return Service.Instance.ExecuteRequest("FindKreditorsOfRechnungen",
                                               (ITelrovikServiceAsync client) => client.FindKreditorsOfRechnungen(searchTerms));
    }

    /// <summary>
    /// searchTerms reaches the client call without being enumerated here, as in FindKreditors.
    /// </summary>
    public Task<IEnumerable<KeyValuePair<int, string>>?> FindKreditorsOfRechnungenAsync(IEnumerable<string> searchTerms, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("FindKreditorsOfRechnungenAsync",
                                                    (ITelrovikServiceAsync client) => client.FindKreditorsOfRechnungenAsync(searchTerms),
                                                    cancellationToken);
    }

    #endregion

    #region SetKreditorAsync

    /// <summary>
    /// identNr is a plain int on this path, while GetKontoSuggestionList accepts int?, so no null
    /// can be sent here.
    /// </summary>
    public void SetKreditor(int rechnungId, DateTime rechnungModifiedAt, int identNr)
    {
        Service.Instance.ExecuteRequest("SetKreditor",
                                        (ITelrovikServiceAsync client) => client.SetKreditor(rechnungId, rechnungModifiedAt, identNr));
    }

    /// <summary>
    /// Forwards rechnungId, rechnungModifiedAt and identNr in that order.
    /// </summary>
    public Task? SetKreditorAsync(int rechnungId, DateTime rechnungModifiedAt, int identNr, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("SetKreditorAsync",
                                                    (ITelrovikServiceAsync client) => client.SetKreditorAsync(rechnungId, rechnungModifiedAt, identNr),
                                                    cancellationToken);
    }

    #endregion

    #region GetAllEskalationsAsync

    /// <summary>
    /// Takes no arguments and returns the client's result as it is, which may be null.
    /// </summary>
    public IEnumerable<EskalationWithNotificationsDto>? GetAllEskalations()
    {
        return Service.Instance.ExecuteRequest("GetAllEskalations",
                                               (ITelrovikServiceAsync client) => client.GetAllEskalations());
    }

    public Task<IEnumerable<EskalationWithNotificationsDto>?> GetAllEskalationsAsync(CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("GetAllEskalationsAsync",
                                                            (ITelrovikServiceAsync client) => client.GetAllEskalationsAsync(),
                                                            cancellationToken);
    }

    #endregion

    #region SaveEskalationAsync

    /// <summary>
    /// Returns the int produced by client.SaveEskalation as it is; the dto object is shared with
    /// the client call, not copied.
    /// </summary>
    public int SaveEskalation(EskalationWithNotificationsDto dto)
    {
        return Service.Instance.ExecuteRequest("SaveEskalation",
                                               (ITelrovikServiceAsync client) => client.SaveEskalation(dto));
    }

    public Task<int> SaveEskalationAsync(EskalationWithNotificationsDto dto, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("SaveEskalationAsync",
                                                    (ITelrovikServiceAsync client) => client.SaveEskalationAsync(dto),
                                                    cancellationToken);
    }

    #endregion

    #region DeleteEskalationAsync

    /// <summary>
    /// Sends only the id, with no check on its value.
    /// </summary>
    public void DeleteEskalation(int id)
    {
        Service.Instance.ExecuteRequest("DeleteEskalation",
                                        (ITelrovikServiceAsync client) => client.DeleteEskalation(id));
    }

    public Task? DeleteEskalationAsync(int id, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("DeleteEskalationAsync",
                                                    (ITelrovikServiceAsync client) => client.DeleteEskalationAsync(id),
                                                    cancellationToken);
    }

    #endregion

    #region GetCurrentEskalationAsync

    /// <summary>
    /// zahlungsfrist is a nullable byte and skontoTage is an array shared with the caller; both are
    /// forwarded without inspection, so (createdAt, changedAt, null, null) reaches the client with
    /// two nulls.
    /// </summary>
    public EskalationDto? GetCurrentEskalation(DateTime createdAt, DateTime prüfungChangedAt, byte? zahlungsfrist, byte[]? skontoTage)
    {
        return Service.Instance.ExecuteRequest("GetCurrentEskalation",
                                               (ITelrovikServiceAsync client) => client.GetCurrentEskalation(createdAt, prüfungChangedAt, zahlungsfrist, skontoTage));
    }

    /// <summary>
    /// Forwards the same four arguments as GetCurrentEskalation; the array is not copied here.
    /// </summary>
    public Task<EskalationDto?> GetCurrentEskalationAsync(DateTime createdAt, DateTime prüfungChangedAt, byte? zahlungsfrist, byte[]? skontoTage, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("GetCurrentEskalationAsync",
                                                            (ITelrovikServiceAsync client) => client.GetCurrentEskalationAsync(createdAt, prüfungChangedAt, zahlungsfrist, skontoTage),
                                                            cancellationToken);
    }

    #endregion

    #region AufteilungWeitergebenAsync

    /// <summary>
    /// kostenstelleId and personId are both nullable and neither is checked, so a call with both
    /// null is still forwarded; modifiedAt is passed on as given.
    /// </summary>
    public void AufteilungWeitergeben(int aufteilungId, int? kostenstelleId, int? personId, string kommentar, DateTime modifiedAt)
    {
        Service.Instance.ExecuteRequest("AufteilungWeitergeben",
                                        (ITelrovikServiceAsync client) => client.AufteilungWeitergeben(aufteilungId, kostenstelleId, personId, kommentar, modifiedAt));
    }

    /// <summary>
    /// Same arguments and order as AufteilungWeitergeben, with the token handled by
    /// ExecuteRequestAsync.
    /// </summary>
    public Task? AufteilungWeitergebenAsync(int aufteilungId, int? kostenstelleId, int? personId, string kommentar, DateTime modifiedAt, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("AufteilungWeitergebenAsync",
                                                    (ITelrovikServiceAsync client) => client.AufteilungWeitergebenAsync(aufteilungId, kostenstelleId, personId, kommentar, modifiedAt),
                                                    cancellationToken);
    }

    #endregion

    #region GetWeitergabeTargetsAsync

    /// <summary>
    /// Tuple element names exist only at compile time, so the tuple from
    /// client.GetWeitergabeTargets is read by position: its first item becomes Kostenstellen and
    /// its second Persons.
    /// </summary>
    public (IEnumerable<KostenstelleListDto> Kostenstellen, IEnumerable<PersonWithAbteilungListDto> Persons) GetWeitergabeTargets()
    {
        return Service.Instance.ExecuteRequest("GetWeitergabeTargets",
                                               (ITelrovikServiceAsync client) => client.GetWeitergabeTargets());
    }

    /// <summary>
    /// The same positional naming applies to the tuple inside the returned task.
    /// </summary>
    public Task<(IEnumerable<KostenstelleListDto> Kostenstellen, IEnumerable<PersonWithAbteilungListDto> Persons)> GetWeitergabeTargetsAsync(CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("GetWeitergabeTargetsAsync",
                                                            (ITelrovikServiceAsync client) => client.GetWeitergabeTargetsAsync(),
                                                            cancellationToken);
    }

    #endregion

    #region GetNotificationConfigurationAsync

    /// <summary>
    /// The result is nullable, so callers must handle a missing configuration.
    /// </summary>
    public NotificationConfiguration? GetNotificationConfiguration()
    {
        return Service.Instance.ExecuteRequest("GetNotificationConfiguration",
                                               (ITelrovikServiceAsync client) => client.GetNotificationConfiguration());
    }

    public Task<NotificationConfiguration?> GetNotificationConfigurationAsync(CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("GetNotificationConfigurationAsync",
                                                            (ITelrovikServiceAsync client) => client.GetNotificationConfigurationAsync(),
                                                            cancellationToken);
    }

    #endregion

    #region SaveNotificationConfigurationAsync

    /// <summary>
    /// The two NotificationEvents values are forwarded by position, so swapping them at a call site
    /// would save each set under the other's role.
    /// </summary>
    public void SaveNotificationConfiguration(NotificationEvents immediateNotifications, NotificationEvents dailyNotifications)
    {
        Service.Instance.ExecuteRequest("SaveNotificationConfiguration",
                                        (ITelrovikServiceAsync client) => client.SaveNotificationConfiguration(immediateNotifications, dailyNotifications));
    }

    /// <summary>
    /// Keeps the same argument order as SaveNotificationConfiguration: immediate notifications
    /// first, daily second.
    /// </summary>
    public Task? SaveNotificationConfigurationAsync(NotificationEvents immediateNotifications, NotificationEvents dailyNotifications,
                                                    CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("SaveNotificationConfigurationAsync",
                                                    (ITelrovikServiceAsync client) => client.SaveNotificationConfigurationAsync(immediateNotifications, dailyNotifications),
                                                    cancellationToken);
    }

    #endregion

    #region GetTagsAsync

    /// <summary>
    /// GetTags and GetAllTags call different client methods with no arguments; this wrapper adds no
    /// filter of its own, so any difference between their results comes from the client side.
    /// </summary>
    public IEnumerable<TagDto>? GetTags()
    {
        return Service.Instance.ExecuteRequest("GetTags",
                                               (ITelrovikServiceAsync client) => client.GetTags());
    }

    public Task<IEnumerable<TagDto>?> GetTagsAsync(CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("GetTagsAsync",
                                                            (ITelrovikServiceAsync client) => client.GetTagsAsync(),
                                                            cancellationToken);
    }

    #endregion

    #region GetAllTagsAsync

    /// <summary>
    /// Returns the result of client.GetAllTags as it is, which may be null.
    /// </summary>
    public IEnumerable<TagDto>? GetAllTags()
    {
        return Service.Instance.ExecuteRequest("GetAllTags",
                                               (ITelrovikServiceAsync client) => client.GetAllTags());
    }

    public Task<IEnumerable<TagDto>?> GetAllTagsAsync(CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("GetAllTagsAsync",
                                                            (ITelrovikServiceAsync client) => client.GetAllTagsAsync(),
                                                            cancellationToken);
    }

    #endregion

    #region SaveTagsAsync

    /// <summary>
    /// tags is passed on as the same sequence, neither copied nor enumerated here.
    /// </summary>
    public void SaveTags(IEnumerable<TagDto> tags)
    {
        Service.Instance.ExecuteRequest("SaveTags",
                                        (ITelrovikServiceAsync client) => client.SaveTags(tags));
    }

    /// <summary>
    /// The returned Task? should be checked for null before it is awaited.
    /// </summary>
    public Task? SaveTagsAsync(IEnumerable<TagDto> tags, CancellationToken? cancellationToken = null)
    {
        return Service.Instance.ExecuteRequestAsync("SaveTagsAsync",
                                                    (ITelrovikServiceAsync client) => client.SaveTagsAsync(tags),
                                                    cancellationToken);
    }

    #endregion

    #region GetEditorActionsAsync

    /// <summary>
    /// This operation exists only in synchronous form; its argument is typed as the base Dto, so
    /// any object of that type can be passed.
    /// </summary>
    public IEnumerable<EditorActionDto>? GetEditorActions(Dto dto)
    {
        // The client's sequence of EditorActionDto is returned as it is, which may be null.
        return Service.Instance.ExecuteRequest("GetEditorActions",
                                               (ITelrovikServiceAsync client) => client.GetEditorActions(dto));
    }

    #endregion
}
