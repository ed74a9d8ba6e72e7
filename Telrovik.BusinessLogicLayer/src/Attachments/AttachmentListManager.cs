/*
 * Handles tasks and file attachments on entities that can carry attachments, using
 * AttachmentHelper for storage and Mapper to convert between data models and DTOs. Reading tasks
 * across entities works by finding every concrete type in the data-model assembly that implements
 * IHasAttachments, calling a generic per-type query on each through reflection, and merging the
 * results. EditTask loads the stored task and checks the current person's rights for each changed
 * field before saving, throwing EntityNotWritableException when a check fails. The only shared
 * state is the injected repositories and StaffManager, and the current person always comes from
 * PersonProvider.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Staff;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Common;
using Telrovik.DataModels;
using Telrovik.DataModels.Attachment;
using Telrovik.DataModels.Base;
using Telrovik.Repository;
using Telrovik.Repository.Exceptions;
using Telrovik.Utils;
using System.Collections.Generic;
using System.Linq;
using EntityBase = Telrovik.DataModels.Base.EntityBase;
using IHasAttachments = Telrovik.DataModels.Attachment.IHasAttachments;
using TaskStatus = Telrovik.DataModels.Attachment.TaskStatus;

namespace Telrovik.BusinessLogicLayer.Attachments
{
    public class AttachmentListManager : ObjectManager<AttachmentListManager>
    {
        #region Fields

        /// <summary>
        /// Loads single tasks together with their references, and runs the cheap existence check in
        /// GetOwnTasks before any reflection scan.
        /// </summary>
        private readonly PermissiveRepository<Task> taskRepository;
        private readonly RepositoryProvider repositoryProvider;
        private readonly StaffManager staffManager;

        #endregion

        #region Constructor

        public AttachmentListManager(PermissiveRepository<Task> taskRepository, RepositoryProvider repositoryProvider, StaffManager staffManager)
        {
            this.taskRepository = taskRepository;
            this.repositoryProvider = repositoryProvider;
            this.staffManager = staffManager;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Maps the DTO to a Task and saves it against the owning entity's original type and id, so
        /// the returned DTO reflects whatever AddOrUpdateTask returns, not the input.
        /// </summary>
        public TaskDto AddTask(TaskDto dto, Dto entityDto)
        {
            var task = Mapper.Map<Task>(dto);
            return Mapper.Map<TaskDto>(AttachmentHelper.AddOrUpdateTask(task, entityDto.GetOriginalType(), entityDto.Id));
        }

        public AttachmentRemoteFileInfo DownloadFile(AttachmentDownloadRequest request)
        {
            // The file is located by its id together with the owning entity's type and id, and the
            // stored file name comes back through the out parameter.
            var byteStream = AttachmentHelper.GetFile(request.FileId, request.EntityDto.GetOriginalType(), request.EntityDto.Id, out string fileName);
            var fileInfo = new AttachmentRemoteFileInfo { FileName = fileName, FileByteStream = byteStream };

            return fileInfo;
        }

        public AttachedFileInfo UploadFile(AttachmentRemoteFileInfo request)
        {
            // Only the id of the newly stored file is returned to the caller.
            var id = AttachmentHelper.AddFile(request.FileByteStream, request.FileName, request.Description, request.EntityDto.GetOriginalType(), request.EntityDto.Id);
            var fileInfo = new AttachedFileInfo { Id = id };

            return fileInfo;
        }

        public void DeleteFile(int fileId, Dto entityDto)
        {
            AttachmentHelper.DeleteFile(fileId, entityDto.GetOriginalType(), entityDto.Id);
        }

        /// <summary>
        /// Single throws when no task has dto.Id, and the included references supply
        /// Verantwortlicher and StatusList for the checks below.
        /// </summary>
        public TaskDto EditTask(TaskDto dto, TaskStatus? newStatus, string comment, Dto entityDto)
        {
            var task = taskRepository.All().WithId(dto.Id).IncludeReferences<Task, TaskDto>().Single();

            bool isResponsible = task.Verantwortlicher.Id == PersonProvider.CurrentPerson.Id;
            // The manager is whoever recorded the earliest status entry by ChangedAt. If
            // StatusList is null, the comparison is between null and an int, so isManager is
            // false.
            bool isManager = (task.StatusList?.OrderBy(s => s.ChangedAt).First().Person.Id == PersonProvider.CurrentPerson.Id);

            // Each field is checked only when its value actually differs, so submitting unchanged
            // values together with a status change needs none of these rights.
            if (task.Beschreibung != dto.Beschreibung)
            {
                if (!(PersonProvider.CurrentPerson.IsAdmin || isManager))
                    throw new EntityNotWritableException("Sie haben nicht die Berechtigung die Beschreibung zu ändern.");

                task.Beschreibung = dto.Beschreibung;
            }

            if (task.Fälligkeitsdatum != dto.Fälligkeitsdatum)
            {
                if (!(PersonProvider.CurrentPerson.IsAdmin || isManager))
                    throw new EntityNotWritableException("Sie haben nicht die Berechtigung das Fälligkeitsdatum zu ändern.");

                task.Fälligkeitsdatum = dto.Fälligkeitsdatum;
            }

            // dto.Verantwortlicher must be set. Reassignment is the one field the current
            // responsible person may also change; for example, they may hand the task to a
            // colleague, but a third person who is neither admin nor manager gets an exception.
            if (task.VerantwortlicherId != dto.Verantwortlicher.Id)
            {
                if (!(PersonProvider.CurrentPerson.IsAdmin || isManager || isResponsible))
                    throw new EntityNotWritableException("Sie haben nicht die Berechtigung den Verantwortlichen zu ändern.");

                task.VerantwortlicherId = dto.Verantwortlicher.Id;
            }

            // A status change is appended rather than overwritten, stamped with local time and the
            // current person, so the latest entry by ChangedAt is treated as the current status
            // elsewhere.
            if (newStatus != null)
            {
                task.StatusList.Add(new TaskStatusListItem
                {
                    ChangedAt = System.DateTime.Now,
                    PersonId = PersonProvider.CurrentPerson.Id,
                    Status = (TaskStatus)newStatus,
                    Comment = comment
                });
            }

            return Mapper.Map<TaskDto>(AttachmentHelper.AddOrUpdateTask(task, entityDto.GetOriginalType(), entityDto.Id));
        }

        public TaskEditorDto GetTask(int taskId)
        {
            // An id of 0 requests an empty editor for a new task, with no attached object and the
            // list of active people to choose from.
            if (taskId == 0)
            {
                return new TaskEditorDto
                {
                    Task = new TaskDto(),
                    AttachedObject = null,
                    People = staffManager.GetAllActivePeople()
                };
            }

            // Entity types are tried one by one until one of them holds the task, and the first
            // match wins.
            foreach (var entityType in GetEntityTypesWithAttachments())
            {
                // The lambda names GetTaskListItemDtoById, which is then called for the current
                // entityType on this instance with taskId.
                var listItem = (TaskListItemDto)AssemblyUtils
                    .GetGenericMethod(() => GetTaskListItemDtoById<Telrovik.DataModels.Controlling.Finanzcontrolling.Buchung>(0), new[] { entityType })
                    .Invoke(this, new object[] { taskId });
                if (listItem != null)
                {
                    return new TaskEditorDto
                    {
                        Task = listItem.Task,
                        AttachedObject = listItem.Object,
                        People = staffManager.GetAllActivePeople()
                    };
                }
            }

            // Reached only when no attachment-bearing type holds a task with this id.
            throw new EntityNotFoundException(typeof(Task), taskId);
        }

        /// <summary>
        /// Returns null when no entity of type T has the task attached, which tells GetTask to try
        /// the next type. Otherwise the task is loaded separately so that its references are
        /// included.
        /// </summary>
        public TaskListItemDto GetTaskListItemDtoById<T>(int taskId)
            where T : EntityBase, IHasAttachments
        {
            var dataRepository = repositoryProvider.GetDataRepository<T>();
            var listItem = dataRepository.All().FirstOrDefault(o => o.Attached.Tasks.Any(t => t.Id == taskId));
            if (listItem == null) return null;

            var task = taskRepository.All()
                .WithId(taskId)
                .IncludeReferences<Task, TaskDto>()
                .Single();

            return new TaskListItemDto
            {
                Object = CreateAttachedObjectDto(listItem),
                Task = Mapper.Map<TaskDto>(task)
            };
        }

        /// <summary>
        /// A task counts as one's own when the current person is responsible for it, or, with
        /// showCreatedTasks, when they recorded its earliest status entry.
        /// </summary>
        public IList<TaskListItemDto> GetOwnTasks(bool showCreatedTasks = false, bool showInactiveTasks = false)
        {
            var taskListItems = new List<TaskListItemDto>();

            // This check ignores status and only avoids the reflection scan over all types when
            // the person has no matching task at all.
            if (!taskRepository.All().Any(e => e.VerantwortlicherId == PersonProvider.CurrentPerson.Id || showCreatedTasks && e.StatusList.OrderBy(s => s.ChangedAt).FirstOrDefault() != null && e.StatusList.OrderBy(s => s.ChangedAt).FirstOrDefault().PersonId == PersonProvider.CurrentPerson.Id))
            {
                return taskListItems;
            }

            foreach (var entityType in GetEntityTypesWithAttachments())
            {
                taskListItems.AddRange((IEnumerable<TaskListItemDto>)AssemblyUtils
                    .GetGenericMethod(() => GetOwnTaskListItemDtos<Telrovik.DataModels.Controlling.Finanzcontrolling.Buchung>(false, false), new[] { entityType })
                    .Invoke(this, new object[] { showCreatedTasks, showInactiveTasks })
                );
            }

            // A task attached to several entities would appear once per entity, so grouping by
            // Task.Id keeps only the first entry for each task.
            return taskListItems
                .GroupBy(taskListItemDto => taskListItemDto.Task.Id)
                .Select(g => g.FirstOrDefault())
                .ToArray();
        }

        #endregion

        #region Helper

        /// <summary>
        /// Only concrete classes are returned, because the generic query needs a type that the
        /// repository provider can serve.
        /// </summary>
        private static IEnumerable<System.Type> GetEntityTypesWithAttachments()
        {
            return typeof(EntityBase).Assembly.GetTypes()
                .Where(t => t.Implements<IHasAttachments>() && !t.IsAbstract && !t.IsInterface);
        }

        /// <summary>
        /// Because this is an iterator, the query runs only when the caller enumerates the result,
        /// as AddRange does in GetOwnTasks.
        /// </summary>
        public IEnumerable<TaskListItemDto> GetOwnTaskListItemDtos<T>(bool showCreatedTasks, bool showInactiveTasks)
            where T : EntityBase, IHasAttachments
        {
            var dataRepository = repositoryProvider.GetDataRepository<T>();

            // A task whose latest status is outside this set is left out unless showInactiveTasks
            // is true.
            TaskStatus[] activeStatusList = { TaskStatus.offen, TaskStatus.zurückgestellt, TaskStatus.geblockt };

            // The outer Where narrows the query to entities that hold a matching task. SelectMany
            // then repeats the owner test on each task, adds the status test, and pairs each task
            // with its entity. ToArray runs the query before any item is yielded.
            var listItems = dataRepository.All()
                .Where(e => e.Attached.Tasks.Any(x => x.VerantwortlicherId == PersonProvider.CurrentPerson.Id || showCreatedTasks && x.StatusList.OrderBy(s => s.ChangedAt).FirstOrDefault() != null && x.StatusList.OrderBy(s => s.ChangedAt).FirstOrDefault().PersonId == PersonProvider.CurrentPerson.Id))
                .SelectMany(p => p.Attached.Tasks
                    .Where(x => (x.VerantwortlicherId == PersonProvider.CurrentPerson.Id || showCreatedTasks && x.StatusList.OrderBy(s => s.ChangedAt).FirstOrDefault() != null && x.StatusList.OrderBy(s => s.ChangedAt).FirstOrDefault().PersonId == PersonProvider.CurrentPerson.Id) && (activeStatusList.Contains(x.StatusList.OrderByDescending(s => s.ChangedAt).FirstOrDefault().Status) || showInactiveTasks))
                    .Select(g => new { Object = p, Task = g }))
                .ToArray();

            foreach (var item in listItems)
            {
                yield return new TaskListItemDto
                {
                    Object = CreateAttachedObjectDto(item.Object),
                    Task = Mapper.Map<TaskDto>(item.Task)
                };
            }
        }

        /// <summary>
        /// The target DTO type is looked up from the entity's runtime type using IPreviewDto and
        /// the business-object IHasAttachments, so derived entities map to their own preview DTO.
        /// </summary>
        private Dto CreateAttachedObjectDto<T>(T entity)
            where T : EntityBase, IHasAttachments
        {
            return (Dto)Mapper.Map(entity, entity.GetType(), entity.GetType().GetDtoType(typeof(IPreviewDto), typeof(Telrovik.BusinessObjects.Attachments.IHasAttachments)));
        }

        #endregion
    }
}
