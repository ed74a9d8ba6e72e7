/*
 * Registers two-way AutoMapper maps between the attachment and task data models and their DTOs.
 * Each reverse map also declares the person reference it carries through HasReference, with
 * DeletedScope.All.
 */
using System.Linq.Expressions;
using AutoMapper;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Staff;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.DataModels.Attachment;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Attachments
{
    public class AttachmentListProfile : DtoProfile
    {
        public AttachmentListProfile()
        {
            CreateMap<Task, TaskDto>()
                .ReverseMap()
                .HasReference((Task m) => m.Verantwortlicher, (TaskDto v) => v.Verantwortlicher, true, DeletedScope.All);

            CreateMap<TaskStatusListItem, TaskStatusListItemDto>()
                .ReverseMap()
                .HasReference((TaskStatusListItem m) => m.Person, (TaskStatusListItemDto v) => v.Person, true, DeletedScope.All);

            CreateMap<File, FileDto>()
                .ReverseMap()
                .HasReference((File m) => m.UploadedBy, (FileDto v) => v.UploadedBy, true, DeletedScope.All);

            // The status enum is mapped by a plain cast, which keeps the numeric value, so both
            // TaskStatus enums must keep matching underlying values.
            CreateMap<Telrovik.DataModels.Attachment.TaskStatus, Telrovik.BusinessObjects.Attachments.TaskStatus>().ConvertUsing(s => (Telrovik.BusinessObjects.Attachments.TaskStatus)s);
        }
    }
}
