/*
 * Forwards cost-accounting operations to a service client reached through Service.Instance:
 * carrying plan bookings over from a previous year, applying and copying bookings, listing
 * bookings that cannot be carried over, and reading, creating, saving and deleting Kostenart,
 * Kostenstelle and Kostenträger records. Each operation has a blocking method that calls
 * ExecuteRequest and a Task-returning twin that calls ExecuteRequestAsync. Every call passes a
 * label string equal to the wrapper method's own name, plus a lambda that calls the client method
 * of the same name with the arguments in the same order. The wrapper declares no fields and does
 * not check, copy or reshape any argument or result.
 */
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telrovik.Client.ServiceClient;

namespace Telrovik.BusinessObjects
{
    partial class TelrovikServiceWrapper
    {
        /// <summary>
        /// Hands the target year, the four selection DTOs and both flags to the client in exactly
        /// the declared order. Whatever the client call yields is not surfaced, so the caller gets
        /// nothing back from this method.
        /// </summary>
        public void ApplyPlanbuchungenOfPreviousYear(int targetYear, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, KostenartListDto kostenart, ProjektListBaseDto projekt, bool withKTrProj, bool setKTrToNullWhenForbidden)
        {
            Service.Instance.ExecuteRequest("ApplyPlanbuchungenOfPreviousYear", client => client.ApplyPlanbuchungenOfPreviousYear(targetYear, kostenstelle, kostenträger, kostenart, projekt, withKTrProj, setKTrToNullWhenForbidden));
        }
        /// <summary>
        /// The optional cancellation token defaults to null and goes only to ExecuteRequestAsync;
        /// the lambda calls the client method without it. The label carries the Async suffix, so it
        /// differs from the blocking variant's label.
        /// </summary>
        public Task ApplyPlanbuchungenOfPreviousYearAsync(int targetYear, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, KostenartListDto kostenart, ProjektListBaseDto projekt, bool withKTrProj, bool setKTrToNullWhenForbidden, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("ApplyPlanbuchungenOfPreviousYearAsync", client => client.ApplyPlanbuchungenOfPreviousYearAsync(targetYear, kostenstelle, kostenträger, kostenart, projekt, withKTrProj, setKTrToNullWhenForbidden), cancellationToken);
        }
        /// <summary>
        /// The selection arguments come in a different order here than in
        /// ApplyPlanbuchungenOfPreviousYear: kostenart first, then kostenstelle, kostenträger and
        /// projekt. A caller that fetches these non-transferable plan bookings and then applies the
        /// transfer with the same selection must reorder its arguments between the two calls. There
        /// is also no setKTrToNullWhenForbidden parameter on this query.
        /// </summary>
        public IEnumerable<PlanbuchungDto> GetNonTransferablePlanbuchungenOfPreviousYear(int targetYear, KostenartListDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt, bool withKTrProj)
        {
            return Service.Instance.ExecuteRequest("GetNonTransferablePlanbuchungenOfPreviousYear", client => client.GetNonTransferablePlanbuchungenOfPreviousYear(targetYear, kostenart, kostenstelle, kostenträger, projekt, withKTrProj));
        }
        /// <summary>
        /// Same argument order as the blocking query, with kostenart first. The resulting sequence
        /// is returned exactly as ExecuteRequestAsync supplies it.
        /// </summary>
        public Task<IEnumerable<PlanbuchungDto>> GetNonTransferablePlanbuchungenOfPreviousYearAsync(int targetYear, KostenartListDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt, bool withKTrProj, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetNonTransferablePlanbuchungenOfPreviousYearAsync", client => client.GetNonTransferablePlanbuchungenOfPreviousYearAsync(targetYear, kostenart, kostenstelle, kostenträger, projekt, withKTrProj), cancellationToken);
        }

        /// <summary>
        /// kostenartId is required, while the Kostenstelle, Kostenträger and Projekt ids are
        /// nullable and are forwarded as they are, null included. The lambda captures the
        /// buchungIds reference, so a lazily evaluated sequence is enumerated only when the client
        /// reads it, not when this method is entered. Nothing here checks that zeitraumVon precedes
        /// zeitraumBis.
        /// </summary>
        public void ApplyBuchungen(bool fromForecast, bool toForecast, IEnumerable<int> buchungIds, int kostenartId, int? kostenstelleId, int? kostenträgerId, int? projektId, DateTime zeitraumVon, DateTime zeitraumBis)
        {
            Service.Instance.ExecuteRequest("ApplyBuchungen", client => client.ApplyBuchungen(fromForecast, toForecast, buchungIds, kostenartId, kostenstelleId, kostenträgerId, projektId, zeitraumVon, zeitraumBis));
        }
        /// <summary>
        /// Same argument order as ApplyBuchungen, with the optional token going only to
        /// ExecuteRequestAsync.
        /// </summary>
        public Task ApplyBuchungenAsync(bool fromForecast, bool toForecast, IEnumerable<int> buchungIds, int kostenartId, int? kostenstelleId, int? kostenträgerId, int? projektId, DateTime zeitraumVon, DateTime zeitraumBis, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("ApplyBuchungenAsync", client => client.ApplyBuchungenAsync(fromForecast, toForecast, buchungIds, kostenartId, kostenstelleId, kostenträgerId, projektId, zeitraumVon, zeitraumBis), cancellationToken);
        }
        /// <summary>
        /// Takes a single BasisDto as the target, unlike CopyBuchungen, which takes a source and a
        /// target of the same type.
        /// </summary>
        public void ApplyAnfangsbestände(BasisDto target)
        {
            Service.Instance.ExecuteRequest("ApplyAnfangsbestände", client => client.ApplyAnfangsbestände(target));
        }
        /// <summary>
        /// The token defaults to null when the caller omits it.
        /// </summary>
        public Task ApplyAnfangsbeständeAsync(BasisDto target, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("ApplyAnfangsbeständeAsync", client => client.ApplyAnfangsbeständeAsync(target), cancellationToken);
        }


        
        /// <summary>
        /// Returns PlanungsbuchungDto items, a different DTO type from the PlanbuchungDto items
        /// returned by the previous-year plan-booking query. The selection arguments follow the
        /// kostenart-first order. The client's result passes through unchanged, and nothing here
        /// turns a null into an empty sequence.
        /// </summary>
        public IEnumerable<PlanungsbuchungDto> GetBuchungen(KostenartListDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt)
        {
            return Service.Instance.ExecuteRequest(
                "GetBuchungen", client => client.GetBuchungen(kostenart, kostenstelle, kostenträger, projekt)
            ); 
        }
        /// <summary>
        /// Uses the same four selection arguments, in the same order, as the blocking GetBuchungen.
        /// </summary>
        public Task<IEnumerable<PlanungsbuchungDto>> GetBuchungenAsync(KostenartListDto kostenart, KostenstelleListBaseDto kostenstelle, KostenträgerListBaseDto kostenträger, ProjektListBaseDto projekt, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetBuchungenAsync", client => client.GetBuchungenAsync(kostenart, kostenstelle, kostenträger, projekt), cancellationToken
            );
        }
        /// <summary>
        /// Takes the same from/to pair of BasisDto values that CopyBuchungen takes.
        /// </summary>
        public IEnumerable<PlanungsbuchungDto> GetNonTransferableBuchungen(BasisDto from, BasisDto to)
        {
            return Service.Instance.ExecuteRequest(
                "GetNonTransferableBuchungen", client => client.GetNonTransferableBuchungen(from, to)
            );
        }
        /// <summary>
        /// Returns the client's sequence unchanged; the token is consumed by ExecuteRequestAsync
        /// alone.
        /// </summary>
        public Task<IEnumerable<PlanungsbuchungDto>> GetNonTransferableBuchungenAsync(BasisDto from, BasisDto to, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetNonTransferableBuchungenAsync", client => client.GetNonTransferableBuchungenAsync(from, to), cancellationToken
            );
        }
        /// <summary>
        /// setKTrToNullWhenForbidden is the same flag that ApplyPlanbuchungenOfPreviousYear
        /// accepts. It is passed straight through without being read here.
        /// </summary>
        public void CopyBuchungen(BasisDto from, BasisDto to, bool setKTrToNullWhenForbidden)
        {
            Service.Instance.ExecuteRequest("CopyBuchungen", client => client.CopyBuchungen(from, to, setKTrToNullWhenForbidden));
        }
        /// <summary>
        /// Returns the Task from ExecuteRequestAsync directly, without awaiting it, so awaiting and
        /// error observation happen at the call site.
        /// </summary>
        public Task CopyBuchungenAsync(BasisDto from, BasisDto to, bool setKTrToNullWhenForbidden, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("CopyBuchungenAsync", client => client.CopyBuchungenAsync(from, to, setKTrToNullWhenForbidden), cancellationToken);
        }

        #region Kostenart

        /// <summary>
        /// showDeletedItems is forwarded unchanged. The ListDto wrapper comes back as the client
        /// returns it, with no filtering or sorting here.
        /// </summary>
        public ListDto<KostenartPreviewBaseDto> GetKostenartPreviewList(bool showDeletedItems)
        {
            return Service.Instance.ExecuteRequest(
                "GetKostenartPreviewList", client => client.GetKostenartPreviewList(showDeletedItems)
            );
        }
        public Task<ListDto<KostenartPreviewBaseDto>> GetKostenartPreviewListAsync(bool showDeletedItems, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetKostenartPreviewListAsync", client => client.GetKostenartPreviewListAsync(showDeletedItems), cancellationToken
            );
        }

        /// <summary>
        /// Looks up a single record by id and returns the editor DTO from the client as-is. Nothing
        /// here validates the id.
        /// </summary>
        public KostenartEditorDto GetKostenart(int id)
        {
            return Service.Instance.ExecuteRequest(
                "GetKostenart", client => client.GetKostenart(id)
            );
        }
        /// <summary>
        /// Differs from GetKostenart only in its label and the optional token.
        /// </summary>
        public Task<KostenartEditorDto> GetKostenartAsync(int id, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetKostenartAsync", client => client.GetKostenartAsync(id), cancellationToken
            );
        }

        /// <summary>
        /// The parent is a KontengruppeListDto. The Kostenstelle and Kostenträger counterparts take
        /// a GeschäftsbereichListDto and a GeschäftsfeldListDto respectively, so each record type
        /// is created under its own kind of parent.
        /// </summary>
        public KostenartEditorDto GetEmptyKostenart(KontengruppeListDto parent, bool isConcreteType)
        {
            return Service.Instance.ExecuteRequest(
                "GetEmptyKostenart", client => client.GetEmptyKostenart(parent, isConcreteType)
            );
        }
        /// <summary>
        /// Forwards the parent and isConcreteType in the same order as the blocking call.
        /// </summary>
        public Task<KostenartEditorDto> GetEmptyKostenartAsync(KontengruppeListDto parent, bool isConcreteType, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetEmptyKostenartAsync", client => client.GetEmptyKostenartAsync(parent, isConcreteType), cancellationToken
            );
        }

        /// <summary>
        /// Accepts a KostenartBaseDto, while the reads return a KostenartEditorDto. Passing an
        /// editor DTO here therefore depends on whatever relationship those two types have. The int
        /// from the client is returned unchanged.
        /// </summary>
        public int SaveKostenart(KostenartBaseDto kostenartDto)
        {
            return Service.Instance.ExecuteRequest(
                "SaveKostenart", client => client.SaveKostenart(kostenartDto)
            );
        }
        /// <summary>
        /// Wraps the client's Task&lt;int&gt; without inspecting the value.
        /// </summary>
        public Task<int> SaveKostenartAsync(KostenartBaseDto kostenartDto, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "SaveKostenartAsync", client => client.SaveKostenartAsync(kostenartDto), cancellationToken
            );
        }

        /// <summary>
        /// Takes only the id and returns nothing, so the caller cannot tell from the return value
        /// whether a record was found.
        /// </summary>
        public void DeleteKostenart(int kostenartId)
        {
            Service.Instance.ExecuteRequest(
                "DeleteKostenart", client => client.DeleteKostenart(kostenartId)
            );
        }
        /// <summary>
        /// Returns the Task from ExecuteRequestAsync directly, like the other asynchronous
        /// wrappers.
        /// </summary>
        public Task DeleteKostenartAsync(int kostenartId, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "DeleteKostenartAsync", client => client.DeleteKostenartAsync(kostenartId), cancellationToken
            );
        }
        #endregion

        #region Kostenstelle
        /// <summary>
        /// Follows the same pattern as GetKostenartPreviewList, with KostenstellePreviewBaseDto
        /// items in the returned list.
        /// </summary>
        public ListDto<KostenstellePreviewBaseDto> GetKostenstellePreviewList(bool showDeletedItems)
        {
            return Service.Instance.ExecuteRequest(
                "GetKostenstellePreviewList", client => client.GetKostenstellePreviewList(showDeletedItems)
            );
        }
        public Task<ListDto<KostenstellePreviewBaseDto>> GetKostenstellePreviewListAsync(bool showDeletedItems, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetKostenstellePreviewListAsync", client => client.GetKostenstellePreviewListAsync(showDeletedItems), cancellationToken
            );
        }

        /// <summary>
        /// Returns a KostenstelleEditorDto for the given id, passed through unchanged.
        /// </summary>
        public KostenstelleEditorDto GetKostenstelle(int id)
        {
            return Service.Instance.ExecuteRequest(
                "GetKostenstelle", client => client.GetKostenstelle(id)
            );
        }
        public Task<KostenstelleEditorDto> GetKostenstelleAsync(int id, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetKostenstelleAsync", client => client.GetKostenstelleAsync(id), cancellationToken
            );
        }

        /// <summary>
        /// The parent here is a GeschäftsbereichListDto, and isConcreteType is forwarded as given.
        /// </summary>
        public KostenstelleEditorDto GetEmptyKostenstelle(GeschäftsbereichListDto parent, bool isConcreteType)
        {
            return Service.Instance.ExecuteRequest(
                "GetEmptyKostenstelle", client => client.GetEmptyKostenstelle(parent, isConcreteType)
            );
        }
        public Task<KostenstelleEditorDto> GetEmptyKostenstelleAsync(GeschäftsbereichListDto parent, bool isConcreteType, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetEmptyKostenstelleAsync", client => client.GetEmptyKostenstelleAsync(parent, isConcreteType), cancellationToken
            );
        }

        /// <summary>
        /// Accepts the base DTO rather than the editor DTO and returns the client's int unchanged,
        /// mirroring SaveKostenart.
        /// </summary>
        public int SaveKostenstelle(KostenstelleBaseDto kostenstelleDto)
        {
            return Service.Instance.ExecuteRequest(
                "SaveKostenstelle", client => client.SaveKostenstelle(kostenstelleDto)
            );
        }
        public Task<int> SaveKostenstelleAsync(KostenstelleBaseDto kostenstelleDto, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "SaveKostenstelleAsync", client => client.SaveKostenstelleAsync(kostenstelleDto), cancellationToken
            );
        }

        /// <summary>
        /// Forwards only the id, and no result reaches the caller.
        /// </summary>
        public void DeleteKostenstelle(int kostenstelleId)
        {
            Service.Instance.ExecuteRequest(
                "DeleteKostenstelle", client => client.DeleteKostenstelle(kostenstelleId)
            );
        }
        /// <summary>
        /// The asynchronous delete likewise yields a plain Task with no value.
        /// </summary>
        public Task DeleteKostenstelleAsync(int kostenstelleId, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "DeleteKostenstelleAsync", client => client.DeleteKostenstelleAsync(kostenstelleId), cancellationToken
            );
        }
        #endregion

        #region Kostenträger
        /// <summary>
        /// showDeletedItems is forwarded as-is, and the ListDto of KostenträgerPreviewBaseDto is
        /// returned without change.
        /// </summary>
        public ListDto<KostenträgerPreviewBaseDto> GetKostenträgerPreviewList(bool showDeletedItems)
        {
            return Service.Instance.ExecuteRequest(
                "GetKostenträgerPreviewList", client => client.GetKostenträgerPreviewList(showDeletedItems)
            );
        }
        public Task<ListDto<KostenträgerPreviewBaseDto>> GetKostenträgerPreviewListAsync(bool showDeletedItems, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetKostenträgerPreviewListAsync", client => client.GetKostenträgerPreviewListAsync(showDeletedItems), cancellationToken
            );
        }

        /// <summary>
        /// Returns the client's KostenträgerEditorDto for the id with no null handling here.
        /// </summary>
        public KostenträgerEditorDto GetKostenträger(int id)
        {
            return Service.Instance.ExecuteRequest(
                "GetKostenträger", client => client.GetKostenträger(id)
            );
        }
        public Task<KostenträgerEditorDto> GetKostenträgerAsync(int id, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetKostenträgerAsync", client => client.GetKostenträgerAsync(id), cancellationToken
            );
        }

        /// <summary>
        /// The parent for a new Kostenträger is a GeschäftsfeldListDto, which differs from the
        /// parent types used for Kostenart and Kostenstelle.
        /// </summary>
        public KostenträgerEditorDto GetEmptyKostenträger(GeschäftsfeldListDto parent, bool isConcreteType)
        {
            return Service.Instance.ExecuteRequest(
                "GetEmptyKostenträger", client => client.GetEmptyKostenträger(parent, isConcreteType)
            );
        }
        public Task<KostenträgerEditorDto> GetEmptyKostenträgerAsync(GeschäftsfeldListDto parent, bool isConcreteType, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "GetEmptyKostenträgerAsync", client => client.GetEmptyKostenträgerAsync(parent, isConcreteType), cancellationToken
            );
        }

        /// <summary>
        /// Mirrors SaveKostenart and SaveKostenstelle: it takes a base DTO and passes back the int
        /// the client returns.
        /// </summary>
        public int SaveKostenträger(KostenträgerBaseDto kostenträgerDto)
        {
            return Service.Instance.ExecuteRequest(
                "SaveKostenträger", client => client.SaveKostenträger(kostenträgerDto)
            );
        }
        public Task<int> SaveKostenträgerAsync(KostenträgerBaseDto kostenträgerDto, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "SaveKostenträgerAsync", client => client.SaveKostenträgerAsync(kostenträgerDto), cancellationToken
            );
        }

        /// <summary>
        /// Sends only the id. The blocking form returns nothing.
        /// </summary>
        public void DeleteKostenträger(int kostenträgerId)
        {
            Service.Instance.ExecuteRequest(
                "DeleteKostenträger", client => client.DeleteKostenträger(kostenträgerId)
            );
        }
        /// <summary>
        /// As with the other asynchronous wrappers, the cancellation token reaches only
        /// ExecuteRequestAsync and never the client's DeleteKostenträgerAsync call.
        /// </summary>
        public Task DeleteKostenträgerAsync(int kostenträgerId, System.Threading.CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                "DeleteKostenträgerAsync", client => client.DeleteKostenträgerAsync(kostenträgerId), cancellationToken
            );
        }
        #endregion
    }
}
