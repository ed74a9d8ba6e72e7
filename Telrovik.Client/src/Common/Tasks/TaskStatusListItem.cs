using System;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Common.Tasks
{
	/// <summary>
	/// A change of the status of a task, as shown in the task's status list.
	/// </summary>
	internal class TaskStatusListItem : ViewModel
	{
		public TaskStatusListItem(TaskStatusListItemDto dto)
		{
			Dto = dto;
		}

		public TaskStatusListItemDto Dto { get; }

		public TaskStatus TaskStatus => Dto.Status;

		public DateTime ChangedAt => Dto.ChangedAt;

		public PersonListDto Person => Dto.Person;

		public string Comment => Dto.Comment;

		public override bool HasErrors => false;
	}

	/// <summary>
	/// The task that was added or edited.
	/// </summary>
	internal class TaskEventArgs : EventArgs
	{
		public TaskEventArgs(TaskDto task)
		{
			Task = task;
		}

		public TaskDto Task { get; }
	}
}
