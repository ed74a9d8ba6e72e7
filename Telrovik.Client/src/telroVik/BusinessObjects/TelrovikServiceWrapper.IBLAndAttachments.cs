/*
 * Forwards client calls for relocation, IBL distribution types and redistributions, order types
 * and orders, file attachments, tasks, archive data and document retrieval to the remote service
 * through the shared Service.Instance entry point. Each member gives ExecuteRequest or
 * ExecuteRequestAsync an operation label and a lambda. The lambda receives the service client and
 * calls the client method of the same name, passing the arguments on unchanged. Synchronous and
 * asynchronous members come in pairs, and their labels differ by the Async suffix. The wrapper
 * keeps no state of its own. List DTOs returned by the lookup methods are the same types that the
 * editor and list methods accept.
 */
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.Client.ServiceClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Telrovik.BusinessObjects
{
    internal partial class TelrovikServiceWrapper
    {
        #region System

        /// <summary>
        /// The Common.Dto goes to the service's Relocate as given. The lambda returns nothing, so
        /// the ExecuteRequest overload that takes a lambda with no result is chosen, and this
        /// method returns nothing.
        /// </summary>
        public void Relocate(Common.Dto dto)
        {
            Service.Instance.ExecuteRequest("Relocate", client =>
            {
                client.Relocate(dto);
            }
            );
        }

        /// <summary>
        /// The lambda returns the client's task directly instead of awaiting it, so completion and
        /// faults travel with that task into ExecuteRequestAsync. The optional token defaults to
        /// null and is passed only to ExecuteRequestAsync; the client call itself receives no
        /// token.
        /// </summary>
        public Task RelocateAsync(Common.Dto dto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("RelocateAsync", client =>
            {
                return client.RelocateAsync(dto);
            }
            , cancellationToken);
        }
        #endregion System

        #region Controlling.IBL.Verteilungsart


        /// <summary>
        /// showDeletedItems is forwarded untouched. Whether deleted entries appear in the returned
        /// VerteilungsartList is decided by the service, not filtered here.
        /// </summary>
        public VerteilungsartList GetVerteilungsartList(bool showDeletedItems)
        {
            return Service.Instance.ExecuteRequest("GetVerteilungsartList", client =>
            {
                return client.GetVerteilungsartList(showDeletedItems);
            }
            );
        }

        /// <summary>
        /// The label carries the Async suffix, so synchronous and asynchronous fetches of the same
        /// list are reported under different names; the same pattern holds for every async member
        /// below.
        /// </summary>
        public Task<VerteilungsartList> GetVerteilungsartListAsync(bool showDeletedItems, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetVerteilungsartListAsync", client =>
            {
                return client.GetVerteilungsartListAsync(showDeletedItems);
            }
            , cancellationToken);
        }
        /// <summary>
        /// The service's int result is returned without being interpreted. The DTO is passed on as
        /// given, with no validation or null check in this layer.
        /// </summary>
        public int SaveVerteilungsart(VerteilungsartDto verteilungsart)
        {
            return Service.Instance.ExecuteRequest("SaveVerteilungsart", client =>
            {
                return client.SaveVerteilungsart(verteilungsart);
            }
            );
        }

        /// <summary>
        /// Returns the client's Task&lt;int&gt; through ExecuteRequestAsync, so the caller awaits
        /// the same int the synchronous SaveVerteilungsart would return.
        /// </summary>
        public Task<int> SaveVerteilungsartAsync(VerteilungsartDto verteilungsart, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("SaveVerteilungsartAsync", client =>
            {
                return client.SaveVerteilungsartAsync(verteilungsart);
            }
            , cancellationToken);
        }
        /// <summary>
        /// Only the id is sent. Nothing in this method checks that the id exists or was loaded
        /// earlier through GetVerteilungsartList.
        /// </summary>
        public void DeleteVerteilungsart(int id)
        {
            Service.Instance.ExecuteRequest("DeleteVerteilungsart", client =>
            {
                client.DeleteVerteilungsart(id);
            }
            );
        }

        public Task DeleteVerteilungsartAsync(int id, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("DeleteVerteilungsartAsync", client =>
            {
                return client.DeleteVerteilungsartAsync(id);
            }
            , cancellationToken);
        }
        /// <summary>
        /// Yields VerteilungsartListDto items, the same type that GetUmverteilung and
        /// GetUmverteilungList take as their verteilungsart argument. An entry from this result can
        /// therefore be passed straight to those calls.
        /// </summary>
        public IEnumerable<VerteilungsartListDto> GetAvailableVerteilungsarten()
        {
            return Service.Instance.ExecuteRequest("GetAvailableVerteilungsarten", client =>
            {
                return client.GetAvailableVerteilungsarten();
            }
            );
        }

        public Task<IEnumerable<VerteilungsartListDto>> GetAvailableVerteilungsartenAsync(CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetAvailableVerteilungsartenAsync", client =>
            {
                return client.GetAvailableVerteilungsartenAsync();
            }
            , cancellationToken);
        }
        #endregion Controlling.IBL.Verteilungsart

        #region Controlling.IBL.Umverteilung

        /// <summary>
        /// Sends both the id and the selected distribution type, and returns the editor DTO exactly
        /// as the service produces it for that pair.
        /// </summary>
        public UmverteilungEditorDto GetUmverteilung(int id, Controlling.IBL.VerteilungsartListDto verteilungsart)
        {
            return Service.Instance.ExecuteRequest("GetUmverteilung", client =>
            {
                return client.GetUmverteilung(id, verteilungsart);
            }
            );
        }

        public Task<UmverteilungEditorDto> GetUmverteilungAsync(int id, Controlling.IBL.VerteilungsartListDto verteilungsart, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetUmverteilungAsync", client =>
            {
                return client.GetUmverteilungAsync(id, verteilungsart);
            }
            , cancellationToken);
        }
        /// <summary>
        /// from and until reach the service exactly as given, including their DateTimeKind and
        /// their order relative to each other. The range is not normalised, clamped or swapped
        /// here.
        /// </summary>
        public ListDto<UmverteilungPreviewDto> GetUmverteilungList(Controlling.IBL.VerteilungsartListDto verteilungsart, System.DateTime from, System.DateTime until)
        {
            return Service.Instance.ExecuteRequest("GetUmverteilungList", client =>
            {
                return client.GetUmverteilungList(verteilungsart, from, until);
            }
            );
        }

        /// <summary>
        /// Handles the range in the same way as the synchronous list call. The optional token
        /// reaches only ExecuteRequestAsync, not the client's list method.
        /// </summary>
        public Task<ListDto<UmverteilungPreviewDto>> GetUmverteilungListAsync(Controlling.IBL.VerteilungsartListDto verteilungsart, System.DateTime from, System.DateTime until, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetUmverteilungListAsync", client =>
            {
                return client.GetUmverteilungListAsync(verteilungsart, from, until);
            }
            , cancellationToken);
        }
        /// <summary>
        /// The int from the service's SaveUmverteilung is returned to the caller unchanged. The
        /// UmverteilungDto is not checked or copied in this layer.
        /// </summary>
        public int SaveUmverteilung(UmverteilungDto umverteilung)
        {
            return Service.Instance.ExecuteRequest("SaveUmverteilung", client =>
            {
                return client.SaveUmverteilung(umverteilung);
            }
            );
        }

        public Task<int> SaveUmverteilungAsync(UmverteilungDto umverteilung, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("SaveUmverteilungAsync", client =>
            {
                return client.SaveUmverteilungAsync(umverteilung);
            }
            , cancellationToken);
        }
        /// <summary>
        /// Deletes by id alone. Unlike the read methods above, no distribution type is sent.
        /// </summary>
        public void DeleteUmverteilung(int id)
        {
            Service.Instance.ExecuteRequest("DeleteUmverteilung", client =>
            {
                client.DeleteUmverteilung(id);
            }
            );
        }

        public Task DeleteUmverteilungAsync(int id, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("DeleteUmverteilungAsync", client =>
            {
                return client.DeleteUmverteilungAsync(id);
            }
            , cancellationToken);
        }
        #endregion Controlling.IBL.Umverteilung

        #region Controlling.IBL.Auftragsart

        /// <summary>
        /// Returns a ListDto of AuftragsartPreviewDto items for list display, while GetAuftragsart
        /// returns the fuller editor DTO for a single id.
        /// </summary>
        public ListDto<Controlling.IBL.AuftragsartPreviewDto> GetAuftragsartList(bool showDeletedItems)
        {
            return Service.Instance.ExecuteRequest("GetAuftragsartList", client =>
            {
                return client.GetAuftragsartList(showDeletedItems);
            }
            );
        }

        public Task<ListDto<Controlling.IBL.AuftragsartPreviewDto>> GetAuftragsartListAsync(bool showDeletedItems, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetAuftragsartListAsync", client =>
            {
                return client.GetAuftragsartListAsync(showDeletedItems);
            }
            , cancellationToken);
        }
        /// <summary>
        /// The id is forwarded on its own. The AuftragsartEditorDto comes back unchanged from the
        /// client call.
        /// </summary>
        public Controlling.IBL.AuftragsartEditorDto GetAuftragsart(int id)
        {
            return Service.Instance.ExecuteRequest("GetAuftragsart", client =>
            {
                return client.GetAuftragsart(id);
            }
            );
        }

        public Task<Controlling.IBL.AuftragsartEditorDto> GetAuftragsartAsync(int id, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetAuftragsartAsync", client =>
            {
                return client.GetAuftragsartAsync(id);
            }
            , cancellationToken);
        }
        /// <summary>
        /// Takes the AuftragsartDto type, not the editor DTO returned by GetAuftragsart. The int
        /// the service returns is passed back without interpretation.
        /// </summary>
        public int SaveAuftragsart(Controlling.IBL.AuftragsartDto dto)
        {
            return Service.Instance.ExecuteRequest("SaveAuftragsart", client =>
            {
                return client.SaveAuftragsart(dto);
            }
            );
        }

        public Task<int> SaveAuftragsartAsync(Controlling.IBL.AuftragsartDto dto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("SaveAuftragsartAsync", client =>
            {
                return client.SaveAuftragsartAsync(dto);
            }
            , cancellationToken);
        }
        /// <summary>
        /// Deletes by id only and returns nothing, so the synchronous path can report a problem
        /// only through whatever ExecuteRequest raises.
        /// </summary>
        public void DeleteAuftragsart(int id)
        {
            Service.Instance.ExecuteRequest("DeleteAuftragsart", client =>
            {
                client.DeleteAuftragsart(id);
            }
            );
        }

        public Task DeleteAuftragsartAsync(int id, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("DeleteAuftragsartAsync", client =>
            {
                return client.DeleteAuftragsartAsync(id);
            }
            , cancellationToken);
        }
        #endregion Controlling.IBL.Auftragsart

        #region Controlling.IBL.Auftrag

        /// <summary>
        /// Takes an AuftragsartListDto, the type that GetAvailableAuftragsarten produces, together
        /// with includeFinished. Both are forwarded unchanged, so any filtering of finished orders
        /// happens in the service.
        /// </summary>
        public ListDto<Controlling.IBL.AuftragPreviewDto> GetAuftragList(Controlling.IBL.AuftragsartListDto auftragsart, bool includeFinished)
        {
            return Service.Instance.ExecuteRequest("GetAuftragList", client =>
            {
                return client.GetAuftragList(auftragsart, includeFinished);
            }
            );
        }

        public Task<ListDto<Controlling.IBL.AuftragPreviewDto>> GetAuftragListAsync(Controlling.IBL.AuftragsartListDto auftragsart, bool includeFinished, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetAuftragListAsync", client =>
            {
                return client.GetAuftragListAsync(auftragsart, includeFinished);
            }
            , cancellationToken);
        }
        /// <summary>
        /// Like GetUmverteilung, this sends the id together with the selected type, here an
        /// AuftragsartListDto, to fetch the editor DTO.
        /// </summary>
        public Controlling.IBL.AuftragEditorDto GetAuftrag(int id, Controlling.IBL.AuftragsartListDto auftragsart)
        {
            return Service.Instance.ExecuteRequest("GetAuftrag", client =>
            {
                return client.GetAuftrag(id, auftragsart);
            }
            );
        }

        public Task<Controlling.IBL.AuftragEditorDto> GetAuftragAsync(int id, Controlling.IBL.AuftragsartListDto auftragsart, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetAuftragAsync", client =>
            {
                return client.GetAuftragAsync(id, auftragsart);
            }
            , cancellationToken);
        }
        /// <summary>
        /// Sends an AuftragDto and returns the service's int result unchanged. No check of the DTO
        /// happens before the call.
        /// </summary>
        public int SaveAuftrag(Controlling.IBL.AuftragDto dto)
        {
            return Service.Instance.ExecuteRequest("SaveAuftrag", client =>
            {
                return client.SaveAuftrag(dto);
            }
            );
        }

        public Task<int> SaveAuftragAsync(Controlling.IBL.AuftragDto dto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("SaveAuftragAsync", client =>
            {
                return client.SaveAuftragAsync(dto);
            }
            , cancellationToken);
        }
        /// <summary>
        /// Removal is keyed on the id alone. No AuftragsartListDto is needed, unlike in GetAuftrag.
        /// </summary>
        public void DeleteAuftrag(int id)
        {
            Service.Instance.ExecuteRequest("DeleteAuftrag", client =>
            {
                client.DeleteAuftrag(id);
            }
            );
        }

        public Task DeleteAuftragAsync(int id, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("DeleteAuftragAsync", client =>
            {
                return client.DeleteAuftragAsync(id);
            }
            , cancellationToken);
        }
        #endregion Controlling.IBL.Auftrag

        #region Auftrag

        /// <summary>
        /// The qualified Controlling.IBL names used elsewhere and the short AuftragsartListDto used
        /// here resolve to the same type through the Controlling.IBL using directive. Results of
        /// this call therefore fit GetAuftragList and GetAuftrag directly.
        /// </summary>
        public IEnumerable<AuftragsartListDto> GetAvailableAuftragsarten()
        {
            return Service.Instance.ExecuteRequest("GetAvailableAuftragsarten", client =>
            {
                return client.GetAvailableAuftragsarten();
            }
            );
        }

        public Task<IEnumerable<AuftragsartListDto>> GetAvailableAuftragsartenAsync(CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetAvailableAuftragsartenAsync", client =>
            {
                return client.GetAvailableAuftragsartenAsync();
            }
            , cancellationToken);
        }
        #endregion Auftrag

        #region Attachments

        /// <summary>
        /// An AttachmentRemoteFileInfo goes up and an AttachedFileInfo comes back. DownloadFile
        /// returns an AttachmentRemoteFileInfo, so that one type carries file data in both
        /// directions.
        /// </summary>
        public AttachedFileInfo UploadFile(AttachmentRemoteFileInfo request)
        {
            return Service.Instance.ExecuteRequest("UploadFile", client =>
            {
                return client.UploadFile(request);
            }
            );
        }

        public Task<AttachedFileInfo> UploadFileAsync(AttachmentRemoteFileInfo request, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("UploadFileAsync", client =>
            {
                return client.UploadFileAsync(request);
            }
            , cancellationToken);
        }
        /// <summary>
        /// The AttachmentDownloadRequest is forwarded as given. The returned
        /// AttachmentRemoteFileInfo is handed to the caller without being read or changed here.
        /// </summary>
        public AttachmentRemoteFileInfo DownloadFile(AttachmentDownloadRequest request)
        {
            return Service.Instance.ExecuteRequest("DownloadFile", client =>
            {
                return client.DownloadFile(request);
            }
            );
        }

        public Task<AttachmentRemoteFileInfo> DownloadFileAsync(AttachmentDownloadRequest request, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("DownloadFileAsync", client =>
            {
                return client.DownloadFileAsync(request);
            }
            , cancellationToken);
        }
        /// <summary>
        /// The file id is sent together with a Common.Dto for the entity, in that argument order.
        /// Neither value is checked before the call.
        /// </summary>
        public void DeleteFile(int fileId, Common.Dto entityDto)
        {
            Service.Instance.ExecuteRequest("DeleteFile", client =>
            {
                client.DeleteFile(fileId, entityDto);
            }
            );
        }

        public Task DeleteFileAsync(int fileId, Common.Dto entityDto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("DeleteFileAsync", client =>
            {
                return client.DeleteFileAsync(fileId, entityDto);
            }
            , cancellationToken);
        }
        #endregion Attachments

        #region Tasks


        /// <summary>
        /// The caller receives the TaskDto returned by the service, not the argument object. Any
        /// values the service fills in therefore arrive only through the result.
        /// </summary>
        public TaskDto AddTask(TaskDto dto, Common.Dto entityDto)
        {
            return Service.Instance.ExecuteRequest("AddTask", client =>
            {
                return client.AddTask(dto, entityDto);
            }
            );
        }

        public Task<TaskDto> AddTaskAsync(TaskDto dto, Common.Dto entityDto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("AddTaskAsync", client =>
            {
                return client.AddTaskAsync(dto, entityDto);
            }
            , cancellationToken);
        }
        /// <summary>
        /// newStatus is nullable and comment is any string. Both are forwarded without checks, so
        /// how null or empty values are handled is left to the service.
        /// </summary>
        public TaskDto EditTask(TaskDto dto, Attachments.TaskStatus? newStatus, string comment, Common.Dto entityDto)
        {
            return Service.Instance.ExecuteRequest("EditTask", client =>
            {
                return client.EditTask(dto, newStatus, comment, entityDto);
            }
            );
        }

        public Task<TaskDto> EditTaskAsync(TaskDto dto, Attachments.TaskStatus? newStatus, string comment, Common.Dto entityDto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("EditTaskAsync", client =>
            {
                return client.EditTaskAsync(dto, newStatus, comment, entityDto);
            }
            , cancellationToken);
        }
        /// <summary>
        /// Both flags go to the service as given and are not combined or defaulted here. Passing
        /// false for both therefore still makes the call.
        /// </summary>
        public IEnumerable<TaskListItemDto> GetOwnTasks(bool showCreatedTasks, bool showInactiveTasks)
        {
            return Service.Instance.ExecuteRequest("GetOwnTasks", client =>
            {
                return client.GetOwnTasks(showCreatedTasks, showInactiveTasks);
            }
            );
        }

        public Task<IEnumerable<TaskListItemDto>> GetOwnTasksAsync(bool showCreatedTasks, bool showInactiveTasks, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetOwnTasksAsync", client =>
            {
                return client.GetOwnTasksAsync(showCreatedTasks, showInactiveTasks);
            }
            , cancellationToken);
        }
        /// <summary>
        /// Fetches a TaskEditorDto by task id, a richer type than the TaskListItemDto entries that
        /// GetOwnTasks returns.
        /// </summary>
        public TaskEditorDto GetTask(int taskId)
        {
            return Service.Instance.ExecuteRequest("GetTask", client =>
            {
                return client.GetTask(taskId);
            }
            );
        }

        public Task<TaskEditorDto> GetTaskAsync(int taskId, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetTaskAsync", client =>
            {
                return client.GetTaskAsync(taskId);
            }
            , cancellationToken);
        }
        #endregion Tasks

        #region Archive

        /// <summary>
        /// The IstbuchungDto from the Buchungen namespace is passed through unchanged, and the
        /// ArchiveData result is returned exactly as the service produces it.
        /// </summary>
        public ArchiveData GetArchiveDataForIstbuchung(IstbuchungDto dto)
        {
            return Service.Instance.ExecuteRequest("GetArchiveDataForIstbuchung", client =>
            {
                return client.GetArchiveDataForIstbuchung(dto);
            }
            );
        }

        public Task<ArchiveData> GetArchiveDataForIstbuchungAsync(IstbuchungDto dto, CancellationToken? cancellationToken = null)
        {
            return Service.Instance.ExecuteRequestAsync("GetArchiveDataForIstbuchungAsync", client =>
            {
                return client.GetArchiveDataForIstbuchungAsync(dto);
            }
            , cancellationToken);
        }
        #endregion Archive

        #region DocumentConverter

        /// <summary>
        /// Returns the Stream produced by the client. This method neither reads nor disposes it, so
        /// the caller owns the stream and must dispose it when done.
        /// </summary>
        public System.IO.Stream GetDocument(Guid token)
        {
            return Service.Instance.ExecuteRequest("GetDocument", client =>
            {
                return client.GetDocument(token);
            }
            );
        }
        #endregion DocumentConverter
    }
}
