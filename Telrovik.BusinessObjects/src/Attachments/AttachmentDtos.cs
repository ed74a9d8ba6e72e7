using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Attachments
{
    /// <summary>
    /// A task attached to an object, with the person responsible and its status history.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Aufgabe", "Aufgaben", Gender.Female)]
    public class TaskDto : Dto
    {
        [DataMember]
        [Required]
        [DataType(DataType.MultilineText)]
        [Display(Order = 1)]
        public string Beschreibung { get; set; }
        [DataMember]
        [Required]
        [Display(Order = 2)]
        public PersonListDto Verantwortlicher { get; set; }
        [DataMember]
        [DataType(DataType.Date)]
        [Display(Order = 3)]
        public DateTime? Fälligkeitsdatum { get; set; }
        [DataMember]
        public int CreatedById { get; set; }
        [DataMember]
        public IEnumerable<TaskStatusListItemDto> StatusList { get; set; }
        public TaskStatusListItemDto LatestStatus => StatusList?.OrderByDescending(s => s.ChangedAt).FirstOrDefault();
        public override string ToString() => Beschreibung;
    }

    /// <summary>
    /// A task in a task list with the object it is attached to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TaskListItemDto
    {
        [DataMember]
        public TaskDto Task { get; set; }
        [DataMember]
        public Dto Object { get; set; }
    }

    [Serializable]
    [DataContract]
    public class TaskEditorDto
    {
        [DataMember]
        public TaskDto Task { get; set; }
        [DataMember]
        public Dto AttachedObject { get; set; }
        [DataMember]
        public IEnumerable<PersonListDto> People { get; set; }
    }

    [Serializable]
    [DataContract]
    public class TaskStatusListItemDto
    {
        [DataMember]
        public TaskStatus Status { get; set; }
        [DataMember]
        public DateTime ChangedAt { get; set; }
        [DataMember]
        public PersonListDto Person { get; set; }
        [DataMember]
        public string Comment { get; set; }
    }

    /// <summary>
    /// The mapping casts the entity's TaskStatus by number: Neu is offen, Pausiert zurückgestellt, InBearbeitung
    /// geblockt (the three active ones), Erledigt erledigt, Abgebrochen abgebrochen.
    /// </summary>
    [DataContract]
    public enum TaskStatus
    {
        [EnumMember]
        Neu = 0,
        [EnumMember]
        InBearbeitung = 2,
        [EnumMember]
        Erledigt = 3,
        [EnumMember]
        Abgebrochen = 4,
        [EnumMember]
        Hinfällig = 5,
        [EnumMember]
        Pausiert = 1,
    }

    /// <summary>
    /// A file attached to an object.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FileDto : MinimalDto
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public long Size { get; set; }
        [DataMember]
        public DateTime? UploadedAt { get; set; }
        [DataMember]
        public PersonListDto UploadedBy { get; set; }
    }

    [MessageContract]
    public class AttachedFileInfo
    {
        [MessageBodyMember]
        public int Id { get; set; }
        [MessageBodyMember]
        public string FileName { get; set; }
        [MessageBodyMember]
        public long Length { get; set; }
    }

    /// <summary>
    /// Asks for the content of an attached file.
    /// </summary>
    [MessageContract]
    public class AttachmentDownloadRequest
    {
        [MessageBodyMember]
        public int FileId { get; set; }
        [MessageBodyMember]
        public Dto EntityDto { get; set; }
    }

    /// <summary>
    /// An attached file as a stream, the message's body; name, description and object travel as headers.
    /// </summary>
    [MessageContract]
    public class AttachmentRemoteFileInfo
    {
        [MessageHeader]
        public string FileName { get; set; }
        [MessageHeader]
        public string Description { get; set; }
        [MessageHeader]
        public long Length { get; set; }
        [MessageHeader]
        public Dto EntityDto { get; set; }
        [MessageBodyMember]
        public System.IO.Stream FileByteStream { get; set; }
    }
}
