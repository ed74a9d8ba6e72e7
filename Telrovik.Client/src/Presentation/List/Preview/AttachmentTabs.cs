/*
 * Two preview tab view models over an object that carries attachments. The files tab downloads a
 * chosen file from the server into its own folder under the temporary path and then starts it. The
 * tasks tab wraps the object's tasks as list items and opens or creates them in the task editor.
 * Both read the object's collections on every access, treat null as empty, and report a count for
 * the tab header.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Input;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Common;
using Telrovik.Client.Common.Tasks;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Presentation.List.Preview
{
	/// <summary>
	/// Tab of the preview listing the files attached to the object; a file is opened from a copy
	/// in the temporary folder.
	/// </summary>
	[CorrespondingView(typeof(AttachedFilesTab))]
	internal class AttachedFilesTabViewModel : PreviewTabViewModel
	{
		private readonly IHasAttachments attachedObject;

		public AttachedFilesTabViewModel(IHasAttachments attachedObject, Type dtoType)
		{
			this.attachedObject = attachedObject;
			DtoType = dtoType;
			// The command is enabled only when its parameter is a FileDto, so the cast in the
			// handler holds.
			OpenCommand = new RelayCommand(file => Open((FileDto)file), file => file is FileDto);
		}

		public Type DtoType { get; }

		public IEnumerable<FileDto> Files => attachedObject.AttachedFiles ?? Enumerable.Empty<FileDto>();

		public ICommand OpenCommand { get; }

		public override string Header => "Dateien";

		public override int ItemsCount => Files.Count();

		private void Open(FileDto file)
		{
			SafeExecutor.Execute(() =>
			{
				// A folder per file id keeps files with the same name apart, and GetFileName drops
				// any folder part of the stored name; id 7 with name "a/b.pdf" gives
				// <temp>/telroVik/7/b.pdf.
				string path = Path.Combine(Path.GetTempPath(), "telroVik", file.Id.ToString(), Path.GetFileName(file.Name));
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				using (new WaitCursor())
				{
					// The attached object goes along as EntityDto when it is a Dto, and EntityDto
					// is null otherwise.
					AttachmentRemoteFileInfo download = Service.Instance.Client.DownloadFile(new AttachmentDownloadRequest { FileId = file.Id, EntityDto = attachedObject as Dto });
					// File.Create overwrites an earlier copy; both streams are closed before the
					// file is started, so the program that opens it finds the copy complete.
					using (Stream source = download.FileByteStream)
					using (Stream target = File.Create(path))
						source.CopyTo(target);
				}
				Process.Start(path);
			});
		}
	}

	/// <summary>
	/// Tab of the preview listing the tasks of the object; a task opens in the task editor.
	/// </summary>
	[CorrespondingView(typeof(TaskListControl))]
	internal class TasksPreviewTab : PreviewTabViewModel
	{
		private readonly IHasAttachments attachedObject;
		private readonly Dto dto;

		public TasksPreviewTab(IHasAttachments attachedObject, Dto dto)
		{
			this.attachedObject = attachedObject;
			this.dto = dto;
			// Both commands open the task editor: an existing task is opened by its id, and a new
			// one is created for this tab's dto.
			OpenCommand = new RelayCommand(async item => await new TaskEditor(((TaskListItem)item).TaskDto.Id).Open(), item => item is TaskListItem);
			AddCommand = new RelayCommand(async _ => await new TaskEditor(dto).Open());
		}

		/// <summary>
		/// New list items are built on every read, each pairing a task with this tab's dto.
		/// </summary>
		public IEnumerable<TaskListItem> Tasks =>
			(attachedObject.AttachedTasks ?? Enumerable.Empty<TaskDto>()).Select(t => new TaskListItem(new TaskListItemDto { Task = t, Object = dto })).ToArray();

		public ICommand OpenCommand { get; }

		public ICommand AddCommand { get; }

		public override string Header => "Aufgaben";

		/// <summary>
		/// Counts the raw tasks without building list items.
		/// </summary>
		public override int ItemsCount => attachedObject.AttachedTasks?.Count() ?? 0;
	}
}
