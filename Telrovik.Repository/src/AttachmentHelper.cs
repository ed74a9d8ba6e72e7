/*
 * Stores files and tasks in a per-entity AttachmentList and guards each operation with permission
 * checks before touching the database or the disk. Each public entry point first runs its checks,
 * such as the redirected-user guard or the read or write check, and then resolves the entity's
 * list through GetAttachmentList, which creates and saves an empty list on first use. File
 * contents live on disk under BasePath and are named by the File row's database id. For that
 * reason AddFile must save the row before writing the bytes, and GetFile and DeleteFile build the
 * path from the same id. All database access goes through the context returned by ContextFactory.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using Telrovik.DataAccessLayer;
using Telrovik.DataModels;
using Telrovik.DataModels.Attachment;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Repository.Exceptions;
using Telrovik.Utils;
using File = Telrovik.DataModels.Attachment.File;

namespace Telrovik.Repository
{
    public static class AttachmentHelper
    {
        /// <summary>
        /// This is evaluated on every access, but ContextFactory returns the same CoreContext for
        /// the current request or thread, so entities found in one helper call stay tracked for the
        /// next.
        /// </summary>
        private static CoreContext Context => ContextFactory.GetContext();
        /// <summary>
        /// Holds the uploaded file contents in a flat directory; file id 42 is stored as
        /// AttachedFiles/42.
        /// </summary>
        private static string BasePath => Path.Combine(PathUtils.AppDataDirectory, "AttachedFiles");

        /// <summary>
        /// Prüft, ob der aktuelle Benutzer bzw. die angegebene Person an diesem Objekt Änderungen vornehmen darf
        /// </summary>
        public static void CheckIsWritable(Type type, int entityId, Person person = null)
        {
            // The type is checked before Find, so a type that does not derive from EntityBase
            // fails here with an ArgumentException rather than at the cast below.
            if (! AssemblyUtils.Implements<EntityBase>(type))
            {
                throw new ArgumentException("Der angegebene Typ unterstützt keine Berechtigungen (leitet nicht von EntityBase ab).", "type");
            }

            EntityBase entity = (EntityBase) Context.Set(type).Find(entityId);
            if (! new DataRepository().IsWritable(entity, person))
            {
                // A given person means the check is made for a task's responsible person, so the
                // message names that role instead of the entity.
                if (person != null)
                {
                    throw new EntityNotWritableException("Der Aufgabenverantwortliche kann Aufgaben für dieses Objekt aufgrund seiner Berechtigungen nicht ändern.");
                }
                throw new EntityNotWritableException(entity);
            }
        }

        /// <summary>
        /// Read check used for downloads; unlike CheckIsTaskReadable it throws the same
        /// EntityNotReadableException whether or not a person is given.
        /// </summary>
        private static void CheckIsFileReadable(Type type, int entityId, Person person = null)
        {
            if (! AssemblyUtils.Implements<EntityBase>(type))
            {
                throw new ArgumentException("Der angegebene Typ unterstützt keine Berechtigungen (leitet nicht von EntityBase ab).", "type");
            }
            if (! new DataRepository().IsReadable(type, entityId, person))
            {
                throw new EntityNotReadableException();
            }
        }

        /// <summary>
        /// Read check for types whose tasks need only read access; when an explicit person fails,
        /// TaskEntityNotPermissionedException separates that case from the current user lacking
        /// access.
        /// </summary>
        private static void CheckIsTaskReadable(Type type, int entityId, Person person = null)
        {
            if (! AssemblyUtils.Implements<EntityBase>(type))
            {
                throw new ArgumentException("Der angegebene Typ unterstützt keine Berechtigungen (leitet nicht von EntityBase ab).", "type");
            }
            if (! new DataRepository().IsReadable(type, entityId, person))
            {
                if (person != null)
                {
                    throw new TaskEntityNotPermissionedException("Der Aufgabenverantwortliche kann das Objekt aufgrund seiner Berechtigungen nicht sehen.");
                }
                throw new EntityNotReadableException();
            }
        }

        /// <summary>
        /// The type must implement IHasAttachments because the found entity is cast to it; an
        /// entity without a list gets a new one with empty Files and Tasks.
        /// </summary>
        private static AttachmentList GetAttachmentList(Type type, int id)
        {
            var entity = (IHasAttachments) Context.Set(type).Find(id);
            if (entity.AttachedId.HasValue)
            {
                return (AttachmentList) Context.Set(typeof (AttachmentList)).Find(entity.AttachedId);
            }

            entity.Attached = new AttachmentList
            {
                Files = new List<File>(),
                Tasks = new List<Task>()
            };
            // Marking the owner Modified and saving persists the new list together with its
            // foreign key, so AttachedId is already set on later calls.
            Context.Entry(entity).State = EntityState.Modified;
            Context.SaveChanges();

            return entity.Attached;
        }

        /// <summary>
        /// Returns false when the entity, its list id or the list itself is missing.
        /// </summary>
        private static bool IsFileAttached(int fileId, Type type, int entityId)
        {
            var entity = Context.Set(type).Find(entityId) as IHasAttachments;
            if (entity?.AttachedId == null)
            {
                return false;
            }

            var list = (AttachmentList) Context.Set(typeof (AttachmentList)).Find(entity.AttachedId);
            if (list == null)
            {
                return false;
            }

            // Query() asks the database for the single id instead of loading the whole Files
            // collection.
            return Context.Entry(list).Collection(l => l.Files).Query().Any(f => f.Id == fileId);
        }

        /// <summary>
        /// Fügt dem Objekt eine Aufgabe hinzu (speichert in die Datenbank)
        /// </summary>
        public static Task AddOrUpdateTask(Task task, Type type, int entityId)
        {
            // Redirected users may not write at all, so this runs before any permission lookup.
            if (PersonProvider.IsRedirected)
            {
                throw new RedirectedUserCannotWriteException();
            }

            // Inherit is true, so the attribute on a base type also lowers the requirement from
            // write to read access.
            bool isReadonly = type.GetCustomAttributes(typeof (TasksOnReadAttribute), true).Any();
            // Admins skip the check for themselves only; the responsible person below is checked
            // in every case.
            if (! PersonProvider.CurrentPerson.IsAdmin)
            {
                if (isReadonly)
                    CheckIsTaskReadable(type, entityId);
                else
                    CheckIsWritable(type, entityId);
            }

            // The responsible person must also be able to read or change the entity, otherwise
            // assigning the task fails with the person-specific exception.
            Person verantwortlicher = Context.Set<Person>().Find(task.VerantwortlicherId);
            if (isReadonly)
                CheckIsTaskReadable(type, entityId, verantwortlicher);
            else
                CheckIsWritable(type, entityId, verantwortlicher);

            AttachmentList list = GetAttachmentList(type, entityId);
            if (list.Tasks == null) list.Tasks = new List<Task>();

            // An id already present in this entity's list means an update; any other id, such as 0
            // for a new task, leads to an insert. SingleOrDefault throws if the id appears twice.
            Task existing = list.Tasks.SingleOrDefault(t => t.Id == task.Id);
            if (existing != null)
            {
                // Copies the incoming values onto the already tracked instance instead of
                // attaching the passed-in object.
                Context.Entry(existing).CurrentValues.SetValues(task);
                Context.Entry(existing).State = EntityState.Modified;
            }
            else
            {
                if (task.StatusList == null) task.StatusList = new List<TaskStatusListItem>();
                // A new task always starts with at least one status entry, "offen", set by the
                // current person at the current time.
                if (! task.StatusList.Any())
                {
                    task.StatusList.Add(new TaskStatusListItem
                    {
                        ChangedAt = DateTime.Now,
                        Status = TaskStatus.offen,
                        PersonId = PersonProvider.CurrentPerson.Id
                    });
                }

                list.Tasks.Add(task);
                Context.Entry(task).State = EntityState.Added;
            }

            Context.SaveChanges();

            // Reloads the saved task with its status list and each status's person, so the caller
            // gets the full graph.
            return new PermissiveRepository<Task>()
                .All()
                .WithId(task.Id)
                .Include(t => t.StatusList.Select(s => s.Person))
                .Single();
        }

        /// <summary>
        /// Fügt dem Objekt eine Datei hinzu (prüft dabei die Berechtigung)
        /// </summary>
        /// <returns>Id der hinzugefügten Datei</returns>
        public static int AddFile(Stream stream, string filename, string description, Type type, int entityId)
        {
            if (PersonProvider.IsRedirected)
            {
                throw new RedirectedUserCannotWriteException();
            }
            // Write access to the owning entity is required before the list may be created.
            CheckIsWritable(type, entityId);
            AttachmentList list = GetAttachmentList(type, entityId);
            if (! Directory.Exists(BasePath))
            {
                Directory.CreateDirectory(BasePath);
            }

            var file = new File
            {
                Name = filename,
                Beschreibung = description,
                UploadedAt = DateTime.Now,
                UploadedById = PersonProvider.CurrentPerson.Id
            };
            if (list.Files == null) list.Files = new List<File>();
            list.Files.Add(file);
            Context.Entry(file).State = EntityState.Added;
            Context.SaveChanges(); // we need the id

            // The stored file is named by the id just assigned, e.g. id 17 gives BasePath/17.
            string destinationFile = Path.Combine(BasePath, file.Id.ToString());
            using (FileStream outputFileStream = System.IO.File.Create(destinationFile))
            {
                stream.CopyTo(outputFileStream);
            }
            // Size is read from the written file rather than from the stream, which need not
            // report a length, and is saved in a second round trip.
            file.Size = new FileInfo(destinationFile).Length;
            Context.SaveChanges();

            return file.Id;
        }

        /// <summary>
        /// Gibt den angegebenen Dateistream zurück (prüft dabei die Leseberechtigung)
        /// </summary>
        public static FileStream GetFile(int id, Type type, int entityId, out string fileName)
        {
            // Read access to the owning entity is enough to download its files.
            CheckIsFileReadable(type, entityId);
            File file = new PermissiveRepository<File>().Get(id);
            // A missing row and a file that belongs to another entity both produce the same
            // FileNotFoundException.
            if (file == null || ! IsFileAttached(id, type, entityId))
            {
                throw new FileNotFoundException("Die Datei wurde nicht gefunden");
            }
            fileName = file.Name;
            // The caller owns the returned stream and must dispose it; FileShare.Read lets other
            // readers open the file at the same time.
            return System.IO.File.Open(Path.Combine(BasePath, id.ToString()), FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        /// <summary>
        /// Inkludiert die angehängten Dateien sowie die Aufgaben samt ihrer Statusliste.
        /// </summary>
        public static IQueryable<T> IncludeAttachments<T>(this IQueryable<T> query)
            where T : EntityBase, IHasAttachments
        {
            // Loads the list's files, tasks and task status lists eagerly, together with the
            // queried entities.
            return query
                .Include(e => e.Attached.Files)
                .Include(e => e.Attached.Tasks)
                .Include(e => e.Attached.Tasks.Select(t => t.StatusList));
        }

        /// <summary>
        /// Löscht eine Datei des angefügten Objektes
        /// </summary>
        public static void DeleteFile(int fileId, Type type, int entityId)
        {
            CheckIsWritable(type, entityId);

            // A file that is not in this entity's list is ignored without an error.
            if (! IsFileAttached(fileId, type, entityId))
            {
                return;
            }

            // DeleteWhere deletes the row directly in the database and detaches matching tracked
            // File entries, so the context keeps no stale instance.
            Context.DeleteWhere<File>(e => e.Id == fileId);

            //Physische Löschung der Datei
            if (Directory.Exists(BasePath))
            {
                // Uses the same id naming as AddFile; a missing directory or file is not treated
                // as an error.
                string destinationFile = Path.Combine(BasePath, fileId.ToString());
                if (System.IO.File.Exists(destinationFile))
                {
                    System.IO.File.Delete(destinationFile);
                }
            }
        }
    }
}
