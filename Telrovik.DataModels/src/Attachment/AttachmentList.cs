using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Attachment
{
    /// <summary>
    /// Entity that can carry files and tasks.
    /// </summary>
    public interface IHasAttachments
    {
        int? AttachedId { get; set; }

        AttachmentList Attached { get; set; }
    }

    /// <summary>
    /// Files and tasks attached to one object.
    /// </summary>
    public class AttachmentList : Minimal
    {
        public virtual ICollection<File> Files { get; set; }

        public virtual ICollection<Task> Tasks { get; set; }
    }

    /// <summary>
    /// File stored under the attachment folder of the server; Name is the original file name.
    /// </summary>
    public class File : Minimal
    {
        [Required]
        public string Name { get; set; }

        public string Beschreibung { get; set; }

        public long Size { get; set; }

        public DateTime UploadedAt { get; set; }

        public int? UploadedById { get; set; }

        public virtual Person UploadedBy { get; set; }
    }

    public enum TaskStatus
    {
        offen,
        zurückgestellt,
        geblockt,
        erledigt,
        abgebrochen
    }

    /// <summary>
    /// Task for the responsible person; StatusList holds its status changes.
    /// </summary>
    public class Task : Minimal
    {
        [Required]
        public string Beschreibung { get; set; }

        public DateTime? Fälligkeitsdatum { get; set; }

        public int VerantwortlicherId { get; set; }

        public virtual Person Verantwortlicher { get; set; }

        public virtual ICollection<TaskStatusListItem> StatusList { get; set; }
    }

    /// <summary>
    /// Status a person gave a task at ChangedAt.
    /// </summary>
    public class TaskStatusListItem : Minimal
    {
        public TaskStatus Status { get; set; }

        public DateTime ChangedAt { get; set; }

        public string Comment { get; set; }

        public int PersonId { get; set; }

        public virtual Person Person { get; set; }
    }
}
