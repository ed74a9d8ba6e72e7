/*
 * Turns remote operations for projects, Bilanzposition and Finanzposition records, people, groups
 * and capacity data into ordinary methods on one internal partial class, which is split over
 * several namespace blocks. Every method follows one pattern. It passes a literal operation name
 * and a lambda to ExecuteRequest or ExecuteRequestAsync on
 * Telrovik.Client.ServiceClient.Service.Instance. The lambda then calls the method of the same
 * name on the client it receives, with the caller's arguments unchanged. Most operations come as a
 * blocking method and an Async twin, and the twin also hands an optional nullable cancellation
 * token to ExecuteRequestAsync. None of these methods touches a field, so each call depends only
 * on its arguments and on what Service.Instance returns at that moment.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using Serialize.Linq.Nodes;

namespace Telrovik.BusinessObjects
{
    using Telrovik.BusinessObjects.Business.Projekt;
    
    
    internal partial class TelrovikServiceWrapper
    {
        
        /// <summary>
        /// Returns the project preview list. The generic ExecuteRequest is given the expected
        /// ListDto type, and the lambda decides which client call fills it. showDeletedItems passes
        /// through untouched, so true and false both reach the client exactly as the caller gave
        /// them.
        /// </summary>
        public Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Business.Projekt.ProjektPreviewBaseDto> GetProjektPreviewList(bool showDeletedItems)
        {
            // The operation name is a plain string literal, not nameof. Renaming this method or
            // the client method will not update it, so the string has to be kept in step by hand,
            // or the two drift apart without a compiler error.
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Business.Projekt.ProjektPreviewBaseDto>>("GetProjektPreviewList", (client) =>
            {
                // The lambda captures showDeletedItems by closure, and the client instance comes
                // from ExecuteRequest. This wrapper never creates, holds or disposes a client
                // itself.
                return client.GetProjektPreviewList(showDeletedItems);
            });
        }
        
        /// <summary>
        /// This method is not marked async and returns the task from ExecuteRequestAsync directly.
        /// If ExecuteRequestAsync throws before it produces a task, the exception reaches the
        /// caller at this call, not at the later await. When the caller omits cancellationToken, it
        /// is null rather than CancellationToken.None.
        /// </summary>
        public System.Threading.Tasks.Task<Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Business.Projekt.ProjektPreviewBaseDto>> GetProjektPreviewListAsync(bool showDeletedItems, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            // The operation name carries the Async suffix, so the blocking and awaitable variants
            // hand different names to the service layer for what is the same server operation.
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Business.Projekt.ProjektPreviewBaseDto>>("GetProjektPreviewListAsync", (client) =>
            {
                // The token goes only to ExecuteRequestAsync and is not passed into
                // client.GetProjektPreviewListAsync. Any cancellation is therefore decided by
                // ExecuteRequestAsync, which receives the client's task from this lambda.
                return client.GetProjektPreviewListAsync(showDeletedItems);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Loads one project for editing. The id is not checked on this side, so GetProjekt(0) or a
        /// negative id reaches ExecuteRequest exactly like a valid one. Whatever the client returns
        /// for an unknown id, whether null or an exception, is what the caller sees.
        /// </summary>
        public Telrovik.BusinessObjects.Business.Projekt.ProjektEditorDto GetProjekt(int id)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<Telrovik.BusinessObjects.Business.Projekt.ProjektEditorDto>("GetProjekt", (client) =>
            {
                return client.GetProjekt(id);
            });
        }
        
        /// <summary>
        /// Awaitable form of GetProjekt. It has the same id handling and the same rule that the
        /// nullable token is consumed only by ExecuteRequestAsync.
        /// </summary>
        public System.Threading.Tasks.Task<Telrovik.BusinessObjects.Business.Projekt.ProjektEditorDto> GetProjektAsync(int id, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<Telrovik.BusinessObjects.Business.Projekt.ProjektEditorDto>("GetProjektAsync", (client) =>
            {
                return client.GetProjektAsync(id);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Requests a fresh project editor DTO under the given parent ClusterListDto, together with
        /// the isConcreteType flag. A null parent is not rejected here and is forwarded as null, so
        /// any validation of the parent happens past the client call.
        /// </summary>
        public Telrovik.BusinessObjects.Business.Projekt.ProjektEditorDto GetEmptyProjekt(Telrovik.BusinessObjects.Business.Projekt.ClusterListDto parent, bool isConcreteType)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<Telrovik.BusinessObjects.Business.Projekt.ProjektEditorDto>("GetEmptyProjekt", (client) =>
            {
                // Arguments keep their order, parent first and then isConcreteType. A swap here
                // would not compile, because the two types differ.
                return client.GetEmptyProjekt(parent, isConcreteType);
            });
        }
        
        /// <summary>
        /// Awaitable form of GetEmptyProjekt. It forwards the same two arguments, and the optional
        /// token goes only to ExecuteRequestAsync.
        /// </summary>
        public System.Threading.Tasks.Task<Telrovik.BusinessObjects.Business.Projekt.ProjektEditorDto> GetEmptyProjektAsync(Telrovik.BusinessObjects.Business.Projekt.ClusterListDto parent, bool isConcreteType, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<Telrovik.BusinessObjects.Business.Projekt.ProjektEditorDto>("GetEmptyProjektAsync", (client) =>
            {
                return client.GetEmptyProjektAsync(parent, isConcreteType);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Saves a project through the ProjektBaseDto parameter type. The int comes from
        /// client.SaveProjekt and is handed back through ExecuteRequest&lt;int&gt;, so its meaning
        /// is whatever the client call returns.
        /// </summary>
        public int SaveProjekt(Telrovik.BusinessObjects.Business.Projekt.ProjektBaseDto projektDto)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<int>("SaveProjekt", (client) =>
            {
                return client.SaveProjekt(projektDto);
            });
        }
        
        /// <summary>
        /// The closure holds the caller's DTO object itself. Changes the caller makes to it after
        /// starting the task, but before the client call reads it, can show up in what is sent.
        /// </summary>
        public System.Threading.Tasks.Task<int> SaveProjektAsync(Telrovik.BusinessObjects.Business.Projekt.ProjektBaseDto projektDto, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<int>("SaveProjektAsync", (client) =>
            {
                return client.SaveProjektAsync(projektDto);
            }, cancellationToken);
        }
        
        /// <summary>
        /// The delete uses the non-generic ExecuteRequest overload with a statement lambda that
        /// returns nothing. The method can only complete normally or throw, and the caller gets no
        /// confirmation value.
        /// </summary>
        public void DeleteProjekt(int projektId)
        {
            Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest("DeleteProjekt", (client) =>
            {
                client.DeleteProjekt(projektId);
            });
        }
        
        /// <summary>
        /// The lambda returns the client's Task, and the non-generic ExecuteRequestAsync passes
        /// back a plain Task. Awaiting it yields no value and only surfaces completion or a fault.
        /// </summary>
        public System.Threading.Tasks.Task DeleteProjektAsync(int projektId, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync("DeleteProjektAsync", (client) =>
            {
                return client.DeleteProjektAsync(projektId);
            }, cancellationToken);
        }
    }
}

namespace Telrovik.BusinessObjects
{
    using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
    
    
    internal partial class TelrovikServiceWrapper
    {
        
        /// <summary>
        /// The Bilanzposition block mirrors the project block one for one: the same six-step set of
        /// list, load, empty, save and delete, each with an Async twin. Only the DTO types and
        /// operation names differ, so a change to the pattern has to be repeated in every block.
        /// </summary>
        public Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionPreviewBaseDto> GetBilanzpositionPreviewList(bool showDeletedItems)
        {
            // The ListDto is typed with BilanzpositionPreviewBaseDto. The generic argument here
            // has to match the client method's return type, or the lambda will not compile.
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionPreviewBaseDto>>("GetBilanzpositionPreviewList", (client) =>
            {
                return client.GetBilanzpositionPreviewList(showDeletedItems);
            });
        }
        
        public System.Threading.Tasks.Task<Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionPreviewBaseDto>> GetBilanzpositionPreviewListAsync(bool showDeletedItems, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionPreviewBaseDto>>("GetBilanzpositionPreviewListAsync", (client) =>
            {
                return client.GetBilanzpositionPreviewListAsync(showDeletedItems);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Loads one Bilanzposition for editing. The id is forwarded without a range or zero check.
        /// </summary>
        public Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionEditorDto GetBilanzposition(int id)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionEditorDto>("GetBilanzposition", (client) =>
            {
                return client.GetBilanzposition(id);
            });
        }
        
        public System.Threading.Tasks.Task<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionEditorDto> GetBilanzpositionAsync(int id, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionEditorDto>("GetBilanzpositionAsync", (client) =>
            {
                return client.GetBilanzpositionAsync(id);
            }, cancellationToken);
        }
        
        /// <summary>
        /// The parent type here is BilanzpositionsebeneListDto rather than the ClusterListDto used
        /// for projects. Each block's empty-record call is tied to its own parent list type.
        /// </summary>
        public Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionEditorDto GetEmptyBilanzposition(Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionsebeneListDto parent, bool isConcreteType)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionEditorDto>("GetEmptyBilanzposition", (client) =>
            {
                return client.GetEmptyBilanzposition(parent, isConcreteType);
            });
        }
        
        public System.Threading.Tasks.Task<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionEditorDto> GetEmptyBilanzpositionAsync(Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionsebeneListDto parent, bool isConcreteType, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionEditorDto>("GetEmptyBilanzpositionAsync", (client) =>
            {
                return client.GetEmptyBilanzpositionAsync(parent, isConcreteType);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Saves a Bilanzposition and returns the int that client.SaveBilanzposition yields,
        /// unchanged by this wrapper.
        /// </summary>
        public int SaveBilanzposition(Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionBaseDto bilanzpositionDto)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<int>("SaveBilanzposition", (client) =>
            {
                return client.SaveBilanzposition(bilanzpositionDto);
            });
        }
        
        public System.Threading.Tasks.Task<int> SaveBilanzpositionAsync(Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionBaseDto bilanzpositionDto, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<int>("SaveBilanzpositionAsync", (client) =>
            {
                return client.SaveBilanzpositionAsync(bilanzpositionDto);
            }, cancellationToken);
        }
        
        /// <summary>
        /// The delete sends only the numeric id, so the caller does not need the full DTO. No
        /// result comes back, so success is signalled only by the absence of an exception.
        /// </summary>
        public void DeleteBilanzposition(int bilanzpositionId)
        {
            Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest("DeleteBilanzposition", (client) =>
            {
                client.DeleteBilanzposition(bilanzpositionId);
            });
        }
        
        /// <summary>
        /// The awaitable delete returns ExecuteRequestAsync's Task, and the token again stops at
        /// ExecuteRequestAsync.
        /// </summary>
        public System.Threading.Tasks.Task DeleteBilanzpositionAsync(int bilanzpositionId, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync("DeleteBilanzpositionAsync", (client) =>
            {
                return client.DeleteBilanzpositionAsync(bilanzpositionId);
            }, cancellationToken);
        }
    }
}

namespace Telrovik.BusinessObjects
{
    using Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition;
    
    
    internal partial class TelrovikServiceWrapper
    {
        
        /// <summary>
        /// The Finanzposition block repeats the same pattern with Finanzposition DTO types.
        /// showDeletedItems is forwarded unchanged.
        /// </summary>
        public Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionPreviewBaseDto> GetFinanzpositionPreviewList(bool showDeletedItems)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionPreviewBaseDto>>("GetFinanzpositionPreviewList", (client) =>
            {
                return client.GetFinanzpositionPreviewList(showDeletedItems);
            });
        }
        
        public System.Threading.Tasks.Task<Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionPreviewBaseDto>> GetFinanzpositionPreviewListAsync(bool showDeletedItems, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<Telrovik.BusinessObjects.Common.ListDto<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionPreviewBaseDto>>("GetFinanzpositionPreviewListAsync", (client) =>
            {
                return client.GetFinanzpositionPreviewListAsync(showDeletedItems);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Fetches one Finanzposition editor DTO by id through the generic ExecuteRequest.
        /// </summary>
        public Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionEditorDto GetFinanzposition(int id)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionEditorDto>("GetFinanzposition", (client) =>
            {
                return client.GetFinanzposition(id);
            });
        }
        
        public System.Threading.Tasks.Task<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionEditorDto> GetFinanzpositionAsync(int id, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionEditorDto>("GetFinanzpositionAsync", (client) =>
            {
                return client.GetFinanzpositionAsync(id);
            }, cancellationToken);
        }
        
        /// <summary>
        /// The parent for a new Finanzposition is a FinanzpositionsebeneListDto. Passing a parent
        /// from another block is a compile error, not a runtime one.
        /// </summary>
        public Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionEditorDto GetEmptyFinanzposition(Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionsebeneListDto parent, bool isConcreteType)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionEditorDto>("GetEmptyFinanzposition", (client) =>
            {
                return client.GetEmptyFinanzposition(parent, isConcreteType);
            });
        }
        
        public System.Threading.Tasks.Task<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionEditorDto> GetEmptyFinanzpositionAsync(Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionsebeneListDto parent, bool isConcreteType, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionEditorDto>("GetEmptyFinanzpositionAsync", (client) =>
            {
                return client.GetEmptyFinanzpositionAsync(parent, isConcreteType);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Saves a Finanzposition, and the int result flows back through ExecuteRequest&lt;int&gt;.
        /// </summary>
        public int SaveFinanzposition(Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionBaseDto finanzpositionDto)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<int>("SaveFinanzposition", (client) =>
            {
                return client.SaveFinanzposition(finanzpositionDto);
            });
        }
        
        public System.Threading.Tasks.Task<int> SaveFinanzpositionAsync(Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition.FinanzpositionBaseDto finanzpositionDto, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<int>("SaveFinanzpositionAsync", (client) =>
            {
                return client.SaveFinanzpositionAsync(finanzpositionDto);
            }, cancellationToken);
        }
        
        /// <summary>
        /// The Finanzposition delete uses the non-generic overload and its void statement lambda,
        /// as in the other blocks.
        /// </summary>
        public void DeleteFinanzposition(int finanzpositionId)
        {
            Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest("DeleteFinanzposition", (client) =>
            {
                client.DeleteFinanzposition(finanzpositionId);
            });
        }
        
        public System.Threading.Tasks.Task DeleteFinanzpositionAsync(int finanzpositionId, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync("DeleteFinanzpositionAsync", (client) =>
            {
                return client.DeleteFinanzpositionAsync(finanzpositionId);
            }, cancellationToken);
        }
    }
}

namespace Telrovik.BusinessObjects
{
    using Telrovik.BusinessObjects.Business;
    using Telrovik.BusinessObjects.Controlling.Kapazitäten;
    using Telrovik.BusinessObjects.Staff;
    
    
    internal partial class TelrovikServiceWrapper
    {
        
        /// <summary>
        /// People and groups only have save and delete methods, with no list or load calls in this
        /// block. SavePerson returns the int produced by client.SavePerson.
        /// </summary>
        public int SavePerson(Telrovik.BusinessObjects.Staff.PersonDto personDto)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<int>("SavePerson", (client) =>
            {
                return client.SavePerson(personDto);
            });
        }
        
        public System.Threading.Tasks.Task<int> SavePersonAsync(Telrovik.BusinessObjects.Staff.PersonDto personDto, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<int>("SavePersonAsync", (client) =>
            {
                return client.SavePersonAsync(personDto);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Deletes a person by id and returns nothing, so a failure can only surface as an
        /// exception from ExecuteRequest.
        /// </summary>
        public void DeletePerson(int personId)
        {
            Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest("DeletePerson", (client) =>
            {
                client.DeletePerson(personId);
            });
        }
        
        public System.Threading.Tasks.Task DeletePersonAsync(int personId, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync("DeletePersonAsync", (client) =>
            {
                return client.DeletePersonAsync(personId);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Saves a GroupDto and returns the int from client.SaveGroup through
        /// ExecuteRequest&lt;int&gt;.
        /// </summary>
        public int SaveGroup(Telrovik.BusinessObjects.Staff.GroupDto groupDto)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<int>("SaveGroup", (client) =>
            {
                return client.SaveGroup(groupDto);
            });
        }
        
        public System.Threading.Tasks.Task<int> SaveGroupAsync(Telrovik.BusinessObjects.Staff.GroupDto groupDto, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<int>("SaveGroupAsync", (client) =>
            {
                return client.SaveGroupAsync(groupDto);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Deletes a group by id through the void overload. The id is not checked here.
        /// </summary>
        public void DeleteGroup(int groupId)
        {
            Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest("DeleteGroup", (client) =>
            {
                client.DeleteGroup(groupId);
            });
        }
        
        public System.Threading.Tasks.Task DeleteGroupAsync(int groupId, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync("DeleteGroupAsync", (client) =>
            {
                return client.DeleteGroupAsync(groupId);
            }, cancellationToken);
        }
        
        /// <summary>
        /// The result type is IEnumerable of KapazitätZeitraum. This wrapper does not call ToList
        /// or similar, so the caller gets whatever sequence object the client produced and
        /// ExecuteRequest returned.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätZeitraum> GetKapazitätZeiträume(int personId)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätZeitraum>>("GetKapazitätZeiträume", (client) =>
            {
                return client.GetKapazitätZeiträume(personId);
            });
        }
        
        /// <summary>
        /// Awaitable form of GetKapazitätZeiträume. The same personId is captured, and the token
        /// goes only to ExecuteRequestAsync.
        /// </summary>
        public System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätZeitraum>> GetKapazitätZeiträumeAsync(int personId, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätZeitraum>>("GetKapazitätZeiträumeAsync", (client) =>
            {
                return client.GetKapazitätZeiträumeAsync(personId);
            }, cancellationToken);
        }
        
        /// <summary>
        /// quartal is an optional byte? that defaults to null. A call such as
        /// GetKapazitätsverteilungen(5, y) sends teilzeitblockId 5, year y and quartal null. year
        /// is a plain int with no range check on this side.
        /// </summary>
        public Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätsverteilungenEditorDto GetKapazitätsverteilungen(int teilzeitblockId, int year, System.Nullable<byte> quartal = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätsverteilungenEditorDto>("GetKapazitätsverteilungen", (client) =>
            {
                // All three values go to the client positionally. teilzeitblockId and year are
                // both int, so swapping them here would still compile and would silently send the
                // wrong values.
                return client.GetKapazitätsverteilungen(teilzeitblockId, year, quartal);
            });
        }
        
        /// <summary>
        /// quartal sits before cancellationToken, and a CancellationToken does not convert to
        /// byte?. A caller that wants a token but no quartal must name it, as in
        /// GetKapazitätsverteilungenAsync(5, y, cancellationToken: ct).
        /// </summary>
        public System.Threading.Tasks.Task<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätsverteilungenEditorDto> GetKapazitätsverteilungenAsync(int teilzeitblockId, int year, System.Nullable<byte> quartal = default, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätsverteilungenEditorDto>("GetKapazitätsverteilungenAsync", (client) =>
            {
                return client.GetKapazitätsverteilungenAsync(teilzeitblockId, year, quartal);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Four parameters are optional. kostenstelleBaseId, from and until default to null, and
        /// includeKategorieVerteilung defaults to false. A call with only basis therefore sends
        /// null, null, null, false after it. basis itself is required but is not null-checked here.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.PersonWithZeiträumeListDto> GetPeopleWithZeiträume(Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto basis, System.Nullable<int> kostenstelleBaseId = default, System.Nullable<int> from = default, System.Nullable<int> until = default, bool includeKategorieVerteilung = false)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.PersonWithZeiträumeListDto>>("GetPeopleWithZeiträume", (client) =>
            {
                // The arguments are forwarded in declaration order. from and until are both int?,
                // so reordering one side without the other still compiles and silently swaps the
                // two bounds.
                return client.GetPeopleWithZeiträume(basis, kostenstelleBaseId, from, until, includeKategorieVerteilung);
            });
        }
        
        /// <summary>
        /// The token comes last, after includeKategorieVerteilung. Callers passing a token with
        /// defaults for the rest need the named form cancellationToken: ct.
        /// </summary>
        public System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.PersonWithZeiträumeListDto>> GetPeopleWithZeiträumeAsync(Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto basis, System.Nullable<int> kostenstelleBaseId = default, System.Nullable<int> from = default, System.Nullable<int> until = default, bool includeKategorieVerteilung = false, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.PersonWithZeiträumeListDto>>("GetPeopleWithZeiträumeAsync", (client) =>
            {
                // As in the other Async methods, the client call receives only the five business
                // arguments and not the token.
                return client.GetPeopleWithZeiträumeAsync(basis, kostenstelleBaseId, from, until, includeKategorieVerteilung);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Here quartal has no default, so callers must pass it positionally, even if only as null.
        /// The closure holds the caller's kapazitätsverteilungen sequence itself and does not copy
        /// or enumerate it first. A lazily built sequence is therefore evaluated only when the
        /// client enumerates it.
        /// </summary>
        public void SaveKapazitätsverteilungen(int teilzeitblockId, int year, System.Nullable<byte> quartal, System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.KostenstellenkapazitätDto> kapazitätsverteilungen)
        {
            Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest("SaveKapazitätsverteilungen", (client) =>
            {
                // The four arguments keep the same order as in GetKapazitätsverteilungen, so a
                // read and a later save on the same teilzeitblockId, year and quartal address the
                // same slot.
                client.SaveKapazitätsverteilungen(teilzeitblockId, year, quartal, kapazitätsverteilungen);
            });
        }
        
        /// <summary>
        /// Awaitable save of the distributions. It returns a plain Task, and the sequence stays
        /// captured by reference until the client call runs.
        /// </summary>
        public System.Threading.Tasks.Task SaveKapazitätsverteilungenAsync(int teilzeitblockId, int year, System.Nullable<byte> quartal, System.Collections.Generic.IEnumerable<Telrovik.BusinessObjects.Controlling.Kapazitäten.KostenstellenkapazitätDto> kapazitätsverteilungen, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync("SaveKapazitätsverteilungenAsync", (client) =>
            {
                return client.SaveKapazitätsverteilungenAsync(teilzeitblockId, year, quartal, kapazitätsverteilungen);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Returns the KapazitätPersonInfo for one person id as produced by the client, through the
        /// generic ExecuteRequest.
        /// </summary>
        public Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätPersonInfo GetKapazitätPersonInfo(int personId)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätPersonInfo>("GetKapazitätPersonInfo", (client) =>
            {
                return client.GetKapazitätPersonInfo(personId);
            });
        }
        
        /// <summary>
        /// Awaitable form of GetKapazitätPersonInfo. It has the same single argument, and the token
        /// is handled only by ExecuteRequestAsync.
        /// </summary>
        public System.Threading.Tasks.Task<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätPersonInfo> GetKapazitätPersonInfoAsync(int personId, System.Nullable<System.Threading.CancellationToken> cancellationToken = default)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequestAsync<Telrovik.BusinessObjects.Controlling.Kapazitäten.KapazitätPersonInfo>("GetKapazitätPersonInfoAsync", (client) =>
            {
                return client.GetKapazitätPersonInfoAsync(personId);
            }, cancellationToken);
        }
        
        /// <summary>
        /// Combines a personId with a BasisDto and returns a BaseObjectsDto from the Business
        /// namespace. Both arguments are forwarded unchanged, and a null basis is not rejected on
        /// this side.
        /// </summary>
        public Telrovik.BusinessObjects.Business.BaseObjectsDto GetKapazitätBaseObjects(int personId, Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto basis)
        {
            return Telrovik.Client.ServiceClient.Service.Instance.ExecuteRequest<Telrovik.BusinessObjects.Business.BaseObjectsDto>("GetKapazitätBaseObjects", (client) =>
            {
                // personId comes before basis, matching the parameter order of the method above,
                // and the client's BaseObjectsDto is returned through ExecuteRequest without
                // change in this wrapper.
                return client.GetKapazitätBaseObjects(personId, basis);
            });
        }
    }
}
