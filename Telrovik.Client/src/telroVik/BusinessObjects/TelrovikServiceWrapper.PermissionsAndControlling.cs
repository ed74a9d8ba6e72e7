/*
 * Forwards permission, booking, capacity, sum, comment, Steigerung and Planstand operations to the
 * remote service client through the shared Service.Instance object, adding no logic of its own.
 * Each method passes ExecuteRequest or ExecuteRequestAsync a request name and a lambda. That
 * lambda receives a client and calls the client operation of the same name with the caller's
 * arguments unchanged. Most operations come as a blocking and a Task-returning pair, and the async
 * member names its request with the "Async" suffix, so the two pass different names to
 * Service.Instance. Arguments are not checked or materialized here, so nulls and lazy sequences
 * reach the client as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Business;
using Telrovik.Client.ServiceClient;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Staff;
using Serialize.Linq.Nodes;

namespace Telrovik.BusinessObjects
{
    partial class TelrovikServiceWrapper
    {
        /// <summary>
        /// personId and basis are captured by the lambda and read only when ExecuteRequestAsync
        /// runs it. The cancellation token goes to ExecuteRequestAsync itself, not to the client
        /// call, which takes no token. A caller that omits the token passes null on unchanged.
        /// </summary>
        public Task<BaseObjectsDto> GetKapazitätBaseObjectsAsync(int personId, BasisDto basis, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetKapazitätBaseObjectsAsync), 
                (client) => client.GetKapazitätBaseObjectsAsync(personId, basis), 
                cancellationToken);
        }

        /// <summary>
        /// Blocks the caller until ExecuteRequest returns, and hands back whatever it yields
        /// without touching it.
        /// </summary>
        public PermissionedObjectsDto GetPermissionedObjectsForPerson(int personId)
        {
            return Service.Instance.ExecuteRequest(nameof(GetPermissionedObjectsForPerson),
                client => client.GetPermissionedObjectsForPerson(personId));
        }

        /// <summary>
        /// Returns the Task from ExecuteRequestAsync without awaiting it. Because this method is
        /// not async, anything ExecuteRequestAsync throws before producing its Task propagates
        /// straight out of this call rather than through the Task.
        /// </summary>
        public Task<PermissionedObjectsDto> GetPermissionedObjectsForPersonAsync(int personId, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(GetPermissionedObjectsForPersonAsync),
                client => client.GetPermissionedObjectsForPersonAsync(personId),
                cancellationToken);
        }

        /// <summary>
        /// Group counterpart of the person lookup. groupId is forwarded unchanged, with no check
        /// for zero or negative ids.
        /// </summary>
        public PermissionedObjectsDto GetPermissionedObjectsForGroup(int groupId)
        {
            return Service.Instance.ExecuteRequest(nameof(GetPermissionedObjectsForGroup),
                client => client.GetPermissionedObjectsForGroup(groupId));
        }

        public Task<PermissionedObjectsDto> GetPermissionedObjectsForGroupAsync(int groupId, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(GetPermissionedObjectsForGroupAsync),
                client => client.GetPermissionedObjectsForGroupAsync(groupId),
                cancellationToken);
        }

        /// <summary>
        /// The request name is a string literal rather than nameof, so renaming this method leaves
        /// the name passed to ExecuteRequest as it is. The permissions sequence is not enumerated
        /// here, so a deferred query runs only when the client reads it.
        /// </summary>
        public void SavePermissionedObjectsForPerson(IEnumerable<PersonPermissionDto> permissions, int personId)
        {
            Service.Instance.ExecuteRequest("SavePermissionedObjectsForPerson",
                client => client.SavePermissionedObjectsForPerson(permissions, personId)); 
        }

        /// <summary>
        /// Nothing here orders this save against a later GetPermissionedObjectsForPersonAsync. A
        /// caller that wants to read its own changes back must await this Task first.
        /// </summary>
        public Task SavePermissionedObjectsForPersonAsync(IEnumerable<PersonPermissionDto> permissions, int personId, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(SavePermissionedObjectsForPersonAsync),
                client => client.SavePermissionedObjectsForPersonAsync(permissions, personId),
                cancellationToken);
        }

        /// <summary>
        /// Like the person save, the request name is a literal that must be kept in step by hand if
        /// the method is renamed. The group's permission sequence is handed over as the caller
        /// built it.
        /// </summary>
        public void SavePermissionedObjectsForGroup(IEnumerable<GroupPermissionDto> permissions, int groupId)
        {
            Service.Instance.ExecuteRequest("SavePermissionedObjectsForGroup",
                client => client.SavePermissionedObjectsForGroup(permissions, groupId)); 
        }

        public Task SavePermissionedObjectsForGroupAsync(IEnumerable<GroupPermissionDto> permissions, int groupId, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(SavePermissionedObjectsForGroupAsync),
                client => client.SavePermissionedObjectsForGroupAsync(permissions, groupId),
                cancellationToken);
        }

        /// <summary>
        /// from and until default to null and are forwarded as null. Whatever an open start or end
        /// means is decided by the client call, not here.
        /// </summary>
        public IEnumerable<ObjectWithHistorizedPermissions> GetHistorizedPermissions(int personId, DateTime? from = null, DateTime? until = null)
        {
            return Service.Instance.ExecuteRequest(
                nameof(GetHistorizedPermissions),
                client => client.GetHistorizedPermissions(personId, from, until));
        }

        /// <summary>
        /// The optional dates come before the token, so a caller that wants only cancellation must
        /// name it, e.g. GetHistorizedPermissionsAsync(7, cancellationToken: token), which sends
        /// null for both dates.
        /// </summary>
        public Task<IEnumerable<ObjectWithHistorizedPermissions>> GetHistorizedPermissionsAsync(int personId, DateTime? from = null, DateTime? until = null, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(GetHistorizedPermissionsAsync),
                client => client.GetHistorizedPermissionsAsync(personId, from, until),
                cancellationToken);
        }

        /// <summary>
        /// The int from the client call is returned to the caller as ExecuteRequest yields it. The
        /// DTO is not validated here.
        /// </summary>
        public int SavePlanbuchung(PlanbuchungDto planbuchungPreviewDto)
        {
            return Service.Instance.ExecuteRequest(
                nameof(SavePlanbuchung), client => client.SavePlanbuchung(planbuchungPreviewDto));
        }

        public Task<int> SavePlanbuchungAsync(PlanbuchungDto planbuchungPreviewDto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(SavePlanbuchungAsync), 
                client => client.SavePlanbuchungAsync(planbuchungPreviewDto), 
                cancellationToken);
        }

        /// <summary>
        /// A description travels with the id. Both go to the client as given, so an empty or null
        /// description is not rejected in this wrapper.
        /// </summary>
        public void DeleteForecastbuchung(int buchungId, string description)
        {
            Service.Instance.ExecuteRequest(
                nameof(DeleteForecastbuchung), client => client.DeleteForecastbuchung(buchungId, description));
        }

        public Task DeleteForecastbuchungAsync(int buchungId, string description, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(DeleteForecastbuchungAsync), 
                client => client.DeleteForecastbuchungAsync(buchungId, description), 
                cancellationToken);
        }

        /// <summary>
        /// Same shape as SavePlanbuchung: one DTO in and an int back from ExecuteRequest.
        /// </summary>
        public int SaveForecast(ForecastbuchungDto forecastPreviewDto)
        {
            return Service.Instance.ExecuteRequest(
                nameof(SaveForecast), client => client.SaveForecast(forecastPreviewDto));
        }

        public Task<int> SaveForecastAsync(ForecastbuchungDto forecastPreviewDto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(SaveForecastAsync), 
                client => client.SaveForecastAsync(forecastPreviewDto), 
                cancellationToken);
        }

        /// <summary>
        /// Same shape as DeleteForecastbuchung: a booking id plus a description, passed through in
        /// one line.
        /// </summary>
        public void DeletePlanbuchung(int buchungId, string description)
        {
            Service.Instance.ExecuteRequest(nameof(DeletePlanbuchung), client => client.DeletePlanbuchung(buchungId, description));
        }

        public Task DeletePlanbuchungAsync(int buchungId, string description, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(DeletePlanbuchungAsync), client => client.DeletePlanbuchungAsync(buchungId, description), cancellationToken);
        }

        /// <summary>
        /// Same shape as SavePlanbuchung and SaveForecast, taking an IstbuchungDto and returning
        /// the int the request yields.
        /// </summary>
        public int SaveIstbuchung(IstbuchungDto istbuchungPreviewDto)
        {
            return Service.Instance.ExecuteRequest(
                nameof(SaveIstbuchung), client => client.SaveIstbuchung(istbuchungPreviewDto));
        }

        public Task<int> SaveIstbuchungAsync(IstbuchungDto istbuchungPreviewDto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(SaveIstbuchungAsync), 
                client => client.SaveIstbuchungAsync(istbuchungPreviewDto), 
                cancellationToken);
        }

        /// <summary>
        /// Unlike the Planbuchung and Forecastbuchung deletes, this one takes only the booking id
        /// and no description.
        /// </summary>
        public void DeleteIstbuchung(int buchungId)
        {
            Service.Instance.ExecuteRequest(
                nameof(DeleteIstbuchung), client => client.DeleteIstbuchung(buchungId));
        }

        public Task DeleteIstbuchungAsync(int buchungId, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(DeleteIstbuchungAsync), client => client.DeleteIstbuchungAsync(buchungId), cancellationToken);
        }

        /// <summary>
        /// expression is a Serialize.Linq ExpressionNode, a serializable form of a LINQ expression
        /// tree, so a filter can cross to the service. Leaving it out sends null. The result maps
        /// each BusinessBaseObjectListDto to an int, as returned.
        /// </summary>
        public Dictionary<BusinessBaseObjectListDto, int> GetCounts(BasisDto basis, BusinessBaseControllingGroupType groupType, ExpressionNode expression = null)
        {
            return Service.Instance.ExecuteRequest(nameof(GetCounts),
                client => client.GetCounts(basis, groupType, expression));
        }

        /// <summary>
        /// Same arguments as GetCounts plus an optional token. expression must still be given or
        /// skipped by name to reach cancellationToken positionally.
        /// </summary>
        public Task<Dictionary<BusinessBaseObjectListDto, int>> GetCountsAsync(BasisDto basis, BusinessBaseControllingGroupType groupType, ExpressionNode expression = null, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(GetCountsAsync),
                client => client.GetCountsAsync(basis, groupType, expression),
                cancellationToken);
        }

        /// <summary>
        /// Here the month bounds are plain ints and filter has no default, unlike
        /// GetKapazitätenSums, where both are optional. fromMonth and untilMonth are forwarded
        /// without range checks, so a value such as 13, or a from after until, reaches the client
        /// as is.
        /// </summary>
        public ControllingValueCollection GetSums(BasisDto basis, BusinessBaseControllingGroupType aGroupType, BusinessBaseControllingGroupType bGroupType, int fromMonth, int untilMonth, ExpressionNode filter)
        {
            return Service.Instance.ExecuteRequest(nameof(GetSums), client => client.GetSums(
                basis, aGroupType, bGroupType, fromMonth, untilMonth, filter));
        }

        public Task<ControllingValueCollection> GetSumsAsync(BasisDto basis, BusinessBaseControllingGroupType aGroupType, BusinessBaseControllingGroupType bGroupType, int fromMonth, int untilMonth, ExpressionNode filter, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetSumsAsync), client => client.GetSumsAsync(
                basis, aGroupType, bGroupType, fromMonth, untilMonth, filter), cancellationToken);
        }

        /// <summary>
        /// Parameter order differs from GetSums: groupType comes before basis. A call with only
        /// groupType and basis sends null for filter, null for both months and false for
        /// withKategorieVerteilung.
        /// </summary>
        public ControllingValueCollection GetKapazitätenSums(
            BusinessBaseControllingGroupType groupType, BasisDto basis, ExpressionNode filter = null,
            int? fromMonth = null, int? untilMonth = null, bool withKategorieVerteilung = false)
        {
            return Service.Instance.ExecuteRequest(
                nameof(GetKapazitätenSums),
                client => client.GetKapazitätenSums(groupType, basis, filter, fromMonth, untilMonth, withKategorieVerteilung));
        }

        public Task<ControllingValueCollection> GetKapazitätenSumsAsync(
            BusinessBaseControllingGroupType groupType, BasisDto basis, ExpressionNode filter = null,
            int? fromMonth = null, int? untilMonth = null, bool withKategorieVerteilung = false, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(GetKapazitätenSumsAsync),
                client => client.GetKapazitätenSumsAsync(groupType, basis, filter, fromMonth, untilMonth, withKategorieVerteilung),
                cancellationToken);
        }

        /// <summary>
        /// Takes the same basis, filter, month and withKategorieVerteilung arguments as
        /// GetKapazitätenSums, but without a group type. It returns a sequence of KapazitätDto
        /// instead of a ControllingValueCollection.
        /// </summary>
        public IEnumerable<KapazitätDto> GetKapazitäten(
            BasisDto basis, ExpressionNode filter = null, int? fromMonth = null, int? untilMonth = null,
            bool withKategorieVerteilung = false)
        {
            return Service.Instance.ExecuteRequest(
                nameof(GetKapazitäten),
                client => client.GetKapazitäten(basis, filter, fromMonth, untilMonth, withKategorieVerteilung));
        }

        public Task<IEnumerable<KapazitätDto>> GetKapazitätenAsync(
            BasisDto basis, ExpressionNode filter = null, int? fromMonth = null, int? untilMonth = null,
            bool withKategorieVerteilung = false, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(GetKapazitätenAsync),
                client => client.GetKapazitätenAsync(basis, filter, fromMonth, untilMonth, withKategorieVerteilung),
                cancellationToken);
        }

        /// <summary>
        /// Several bases go out in one request. The result is keyed by BasisDto, so looking it up
        /// with a caller's own BasisDto instance depends on how that type defines equality and
        /// hashing.
        /// </summary>
        public Dictionary<BasisDto, IEnumerable<PlankommentarDto>> GetKommentare(
            IEnumerable<BasisDto> basen, bool includeBilanzpositionKommentare)
        {
            return Service.Instance.ExecuteRequest(nameof(GetKommentare),
                client => client.GetKommentare(basen, includeBilanzpositionKommentare));
        }

        public Task<Dictionary<BasisDto, IEnumerable<PlankommentarDto>>> GetKommentareAsync(
            IEnumerable<BasisDto> basen, bool includeBilanzpositionKommentare,
            CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetKommentareAsync),
                client => client.GetKommentareAsync(basen, includeBilanzpositionKommentare),
                cancellationToken);
        }

        /// <summary>
        /// Same batching and BasisDto-keyed result as GetKommentare, so the same equality caveat
        /// applies when reading values back.
        /// </summary>
        public Dictionary<BasisDto, IEnumerable<ControllingColumnValue>> GetSteigerungColumnValues(
            IEnumerable<BasisDto> basen)
        {
            return Service.Instance.ExecuteRequest(nameof(GetSteigerungColumnValues),
                client => client.GetSteigerungColumnValues(basen));
        }

        public Task<Dictionary<BasisDto, IEnumerable<ControllingColumnValue>>> GetSteigerungColumnValuesAsync(
            IEnumerable<BasisDto> basen,
            CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetSteigerungColumnValuesAsync),
                client => client.GetSteigerungColumnValuesAsync(basen),
                cancellationToken);
        }

        /// <summary>
        /// Void save, read back with GetSteigerung, which looks an entry up by kostenartId and
        /// wirtschaftsjahr rather than by a value returned here.
        /// </summary>
        public void SaveSteigerung(SteigerungDto steigerungDto)
        {
            Service.Instance.ExecuteRequest(
                nameof(SaveSteigerung),
                client => client.SaveSteigerung(steigerungDto));
        }

        public Task SaveSteigerungAsync(SteigerungDto steigerungDto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(SaveSteigerungAsync),
                client => client.SaveSteigerungAsync(steigerungDto),
                cancellationToken);
        }

        /// <summary>
        /// Both ints are forwarded without checks. Whatever the client returns, including a
        /// possible null, is handed back unchanged.
        /// </summary>
        public SteigerungDto GetSteigerung(int kostenartId, int wirtschaftsjahr)
        {
            return Service.Instance.ExecuteRequest(nameof(GetSteigerung),
                client => client.GetSteigerung(kostenartId, wirtschaftsjahr));
        }

        public Task<SteigerungDto> GetSteigerungAsync(int kostenartId, int wirtschaftsjahr,
            CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(nameof(GetSteigerungAsync),
                client => client.GetSteigerungAsync(kostenartId, wirtschaftsjahr),
                cancellationToken);
        }

        /// <summary>
        /// Takes no arguments and returns the ListDto as ExecuteRequest yields it.
        /// </summary>
        public ListDto<PlanstandDto> GetPlanstandList()
        {
            return Service.Instance.ExecuteRequest(
                nameof(GetPlanstandList),
                client => client.GetPlanstandList());
        }

        public Task<ListDto<PlanstandDto>> GetPlanstandListAsync(CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(GetPlanstandListAsync), client => client.GetPlanstandListAsync(), cancellationToken);
        }

        /// <summary>
        /// Returns the int from the client's SavePlanstand. The DTO itself is passed by reference
        /// and not replaced here.
        /// </summary>
        public int SavePlanstand(PlanstandDto dto)
        {
            return Service.Instance.ExecuteRequest(
                nameof(SavePlanstand),
                client => client.SavePlanstand(dto));
        }

        public Task<int> SavePlanstandAsync(PlanstandDto dto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(SavePlanstandAsync),
                client => client.SavePlanstandAsync(dto),
                cancellationToken);
        }

        /// <summary>
        /// Unlike SavePlanstand this returns nothing, though both send a PlanstandDto.
        /// </summary>
        public void SetPlanstand(PlanstandDto planstandDto)
        {
            Service.Instance.ExecuteRequest(nameof(SetPlanstand), client => client.SetPlanstand(planstandDto));
        }

        /// <summary>
        /// The token is optional and goes only to ExecuteRequestAsync. Omitting it passes null.
        /// </summary>
        public Task SetPlanstandAsync(PlanstandDto planstandDto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync(
                nameof(SetPlanstandAsync), client => client.SetPlanstandAsync(planstandDto), cancellationToken);
        }
    }
}
