/*
 * A view model for viewing, creating and editing a single task that is attached to another
 * business object. A task is loaded from the service client, and SetTaskDto copies its fields into
 * bindable properties. It also builds the status choices and decides what the current person may
 * edit. Edits mark the editor as changed. AcceptChanges validates the input, adds or edits the
 * task through the service, and reloads the result through SetTaskDto. It then raises TaskAdded or
 * TaskEdited. The attached object is shown read-only as preview controls and can be revealed
 * through the object action provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Errors;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Business.Extensions;
using Telrovik.Client.Common.Changes;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.List.Preview;
using Telrovik.Client.Presentation.ObjectActions;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.Properties;
using Telrovik.Client.ServiceClient;
using Telrovik.Shared;
using Microsoft.WindowsAPICodePack.Dialogs;
using TaskStatus = Telrovik.BusinessObjects.Attachments.TaskStatus;

namespace Telrovik.Client.Common.Tasks
{
	[CorrespondingView(typeof (TaskEditorControl))]
	[HelpPage("Aufgaben", null)]
	internal class TaskEditor : DocumentViewModel, IChangeTracking
	{
		/// <summary>
		/// An id of 0 stands for a new task. The save, revert and refresh commands are created
		/// here, and the three expander flags are restored from the ExpanderManager states keyed by
		/// TaskDto and a section name.
		/// </summary>
		public TaskEditor(int taskId)
		{
			this.taskId = taskId;

			// The save command swallows OperationCanceledException, which AcceptChanges throws
			// when the service call fails, so a failed save leaves the editor open with its edits
			// intact.
			SaveCommand = new UICommand("Speichern", "SaveIcon", new KeyGesture(Key.S, ModifierKeys.Control), _ =>
			{
				try
				{
					AcceptChanges();
				}
				catch (OperationCanceledException)
				{
				}
			}, _ => CanSave);
			// Revert is only enabled for an already saved task with pending changes.
			RevertCommand = new UICommand("Zurücksetzen", "UndoIcon", new KeyGesture(Key.Z, ModifierKeys.Control), _ => RevertChanges(), _ => CanRevertChanges());
			RefreshCommand = new UICommand("Aktualisiere_n", "RefreshIcon", new KeyGesture(Key.F5), _ => Refresh(), _ => CanRefresh);

			taskExpanderState = ExpanderManager.Instance.GetState(typeof (TaskDto), "Task");
			IsTaskExpanded = taskExpanderState.IsExpanded;

			statusChangeExpanderState = ExpanderManager.Instance.GetState(typeof (TaskDto), "StatusChange");
			IsStatusChangeExpanded = statusChangeExpanderState.IsExpanded;

			statusListExpanderState = ExpanderManager.Instance.GetState(typeof (TaskDto), "StatusList");
			IsStatusListExpanded = statusListExpanderState.IsExpanded;

			RevealAttachedObjectCommand = new RelayCommand(_ => RevealAttachedObject());
		}

		/// <summary>
		/// Creates an editor for a new task. The attached object is set here, because LoadTask does
		/// not set it when the id is 0.
		/// </summary>
		public TaskEditor(Dto attachedObjectDto) : this(0)
		{
			SetAttachedObjectDto(attachedObjectDto);
		}

		public event EventHandler<TaskEventArgs> TaskAdded;
		public event EventHandler<TaskEventArgs> TaskEdited;

		/// <summary>
		/// Loads the task synchronously and returns an already completed task.
		/// </summary>
		public override Task Load()
		{
			LoadTask();
			return Task.CompletedTask;
		}

		/// <summary>
		/// If base.Open fails with EntityNotFoundFault, an error dialog is shown and the method
		/// returns normally instead of rethrowing. Other faults still propagate.
		/// </summary>
		public override async Task Open()
		{
			try
			{
				await base.Open();
			}
			catch (FaultException<EntityNotFoundFault> e)
			{
				var taskDialog = new TaskDialog
				{
					Caption = "Objekt nicht gefunden",
					Icon = TaskDialogStandardIcon.Error,
					InstructionText = "Das Objekt wurde nicht gefunden",
					Text = "Möglicherweise verfügen Sie nicht (mehr) über ausreichende Berechtigungen, um das Objekt anzuzeigen, oder es wurde zwischenzeitlich gelöscht.",
					StandardButtons = TaskDialogStandardButtons.Ok,
					DetailsExpandedText = e.Message
				};
				taskDialog.ShowModal();
				return;
			}
		}

		private void LoadTask()
		{
			// The same call serves both new and existing tasks. The people list for the
			// responsible-person choice comes from the same response.
			var taskEditor = Service.Instance.Client.GetTask(taskId);
			People = taskEditor.People;
			SetTaskDto(taskEditor.Task);
			if (taskId != 0)
			{
				// Wenn es sich um eine neue Aufgabe handelt, ist die AttachedObjectDto-Eigenschaft außerhalb des TaskEditor-Dialogs bereits gesetzt.
				SetAttachedObjectDto(taskEditor.AttachedObject);
			}
		}

		/// <summary>
		/// Resets all editable state from the given DTO, which is the one from the service or the
		/// kept original. Many of the setters below mark the editor as changed, so IsChanged is
		/// cleared only after every assignment.
		/// </summary>
		private void SetTaskDto(TaskDto taskDto)
		{
			// taskId is taken from the DTO, so after the first save of a new task the editor
			// switches to the id the service returned.
			taskId = taskDto.Id;
			originalTaskDto = taskDto;

			Beschreibung = taskDto.Beschreibung;
			Fälligkeitsdatum = taskDto.Fälligkeitsdatum;
			Verantwortlicher = taskDto.Verantwortlicher;
			// Clearing the comment runs UpdateNewStatus against the old selection. That result is
			// discarded, because SelectedNewStatus is reassigned a few lines below.
			StatusChangeComment = string.Empty;

			var currentStatus = taskDto.LatestStatus?.Status ?? TaskStatus.Neu;
			NewStatusItems = CreateNewStatusItems(currentStatus).ToArray();
			// Selects the "(Keine Statusänderung)" entry, which is the only item whose TaskStatus
			// is null.
			SelectedNewStatus = NewStatusItems.FirstOrDefault(s => !s.TaskStatus.HasValue);

			// The history is shown newest first. A null status list yields an empty history.
			StatusListItems = CreateStatusListItems(taskDto.StatusList?.OrderByDescending(s => s.ChangedAt) ?? Enumerable.Empty<TaskStatusListItemDto>()).ToArray();

			// Any of four conditions grants editing: the task is new, the person satisfies
			// Function(1u), the person created the task, or the person is the responsible one by
			// PN.
			var canEditTask = taskDto.Id == 0 ||
			                  GlobalResources.CurrentPerson.SatisfiesFunction(new Function(1u)) ||
			                  taskDto.CreatedById == GlobalResources.CurrentPerson.Id ||
			                  taskDto.Verantwortlicher?.PN == GlobalResources.CurrentPerson.PN;
			CanEditTask = canEditTask;
			// Full editing drops the responsible-person clause. Example: a person who is only
			// Verantwortlicher gets CanEditTask true but CanEditFullTask false.
			CanEditFullTask = canEditTask && (taskDto.Id == 0 || GlobalResources.CurrentPerson.SatisfiesFunction(new Function(1u)) || taskDto.CreatedById == GlobalResources.CurrentPerson.Id);

			IsNewTask = taskDto.Id == 0;
			IsInEditMode = taskDto.Id != 0;
			// Must follow all property assignments above, since they set IsChanged to true.
			IsChanged = false;
			SaveCommand.Requery();
			RevertCommand.Requery();
			RefreshCommand.Requery();
			OnPropertyChanged(nameof(LatestStatus));
		}

		/// <summary>
		/// Assumes the DTO type carries an EntityDisplayAttribute. The display name, the
		/// "Zur"/"Zum" prefix (chosen by the attribute's Gender), the preview controls and the
		/// reveal flag are all derived from it.
		/// </summary>
		private void SetAttachedObjectDto(Dto attachedObjectDto)
		{
			originalAttachedObjectDto = attachedObjectDto;

			EntityDisplayAttribute entityDisplayAttribute = attachedObjectDto.GetType().GetAttribute<EntityDisplayAttribute>();
			AttachedObjectEntityDisplayName = entityDisplayAttribute.Name;
			AttachedObjectGoToText = entityDisplayAttribute.Gender == Gender.Female ? "Zur" : "Zum";

			AttachedObjectPreviewControls = PreviewControlsGenerator.GeneratePreviewControlItems(attachedObjectDto, false).ToArray();

			CanRevealAttachedObject = ObjectActionProvider.CanReveal(attachedObjectDto.GetType());
		}

		/// <summary>
		/// Validation errors show a dialog and return without throwing, so callers must check
		/// IsChanged to detect that nothing was saved. Service failures are reported by
		/// SafeExecutor and then turned into OperationCanceledException.
		/// </summary>
		public void AcceptChanges()
		{
			List<string> errors = new List<string>();
			if (string.IsNullOrWhiteSpace(Beschreibung))
			{
				errors.Add("Die Beschreibung darf nicht leer sein.");
			}
			if (Verantwortlicher == null)
			{
				errors.Add("Es muss ein Verantwortlicher angegeben werden.");
			}
			// A comment is only accepted together with a real status change. UpdateNewStatus
			// usually preselects one when the comment is typed.
			if (!string.IsNullOrWhiteSpace(StatusChangeComment) && !SelectedNewStatus.TaskStatus.HasValue)
			{
				errors.Add("Ein neuer Status muss gesetzt sein, da ein Kommentar angegeben wurde.");
			}
			if (errors.Any())
			{
				ShowDialog(new TaskDialog
				{
					Caption = "Speichern fehlgeschlagen",
					Icon = TaskDialogStandardIcon.Error,
					InstructionText = "Die Aufgabe kann nicht gespeichert werden",
					Text = errors.Count == 1 ? errors.Single() : string.Join(Environment.NewLine, errors.Select(e => $"● {e}"))
				});
				return;
			}

			// A fresh DTO is built with only the editable fields, so the status list and the other
			// loaded data are not sent back.
			var taskDtoToSave = new TaskDto
			{
				Id = originalTaskDto.Id,
				Beschreibung = Beschreibung,
				Fälligkeitsdatum = Fälligkeitsdatum,
				Verantwortlicher = Verantwortlicher
			};
			// The attached object is sent as a new instance of the same type carrying only its Id.
			var attachedObjectDto = (Dto) Activator.CreateInstance(originalAttachedObjectDto.GetType());
			attachedObjectDto.Id = originalAttachedObjectDto.Id;
			
			if (!new SafeExecutor()
				.OnOtherFaults("Die Aufgabe konnte nicht gespeichert werden", "Speichern fehlgeschlagen")
				.TryExecute(() =>
				{
					using (new WaitCursor())
					{
						// A new task is added without the selected status or comment. Those are
						// passed only when an existing task is edited.
						if (taskId == 0)
						{
							var newTaskDto = Service.Instance.Client.AddTask(taskDtoToSave, attachedObjectDto);
							SetTaskDto(newTaskDto);
							TaskAdded?.Invoke(this, new TaskEventArgs(newTaskDto));
						}
						else
						{
							var editedTaskDto = Service.Instance.Client.EditTask(taskDtoToSave, SelectedNewStatus.TaskStatus, StatusChangeComment, attachedObjectDto);
							SetTaskDto(editedTaskDto);
							TaskEdited?.Invoke(this, new TaskEventArgs(editedTaskDto));
						}
						// SetTaskDto already clears the flag. This runs again after the event
						// handlers, before other listeners are notified through
						// ChangeNotificationCenter.
						IsChanged = false;
						ChangeNotificationCenter<TaskDto>.Instance.Notify(this, null);
						OnPropertyChanged(nameof(Subtitle));
					}
				}))
			{
				throw new OperationCanceledException();
			}
		}

		public override bool CanSave => IsChanged;

		public UICommand RevertCommand { get; }

		private void RevertChanges()
		{
			SetTaskDto(originalTaskDto);
		}

		private bool CanRevertChanges()
		{
			return taskId != 0 && IsChanged;
		}

		/// <summary>
		/// With unsaved changes, the confirm dialog decides the outcome. Yes saves first, and
		/// reloads only if saving succeeded. Cancel aborts. Any other answer falls through and
		/// reloads, which discards the edits.
		/// </summary>
		private void Refresh()
		{
			if (IsChanged)
			{
				TaskDialog taskDialog = TaskDialogExtensions.GetConfirmChangesDialog("Möchten Sie die Ansicht wirklich aktualisieren?", null, true);
				TaskDialogResult result = ShowDialog(taskDialog);
				if (result == TaskDialogResult.Yes)
				{
					try
					{
						AcceptChanges();
					}
					catch (OperationCanceledException)
					{
						return;
					}
					// Still changed means validation failed inside AcceptChanges without an
					// exception, so the reload is skipped to keep the edits.
					if (IsChanged)
					{
						return;
					}
				}
				else if (result == TaskDialogResult.Cancel)
				{
					return;
				}
			}
			LoadTask();
		}

		/// <summary>
		/// Only saved tasks can be reloaded. For a new task, LoadTask would just fetch the id-0
		/// result again.
		/// </summary>
		private bool CanRefresh => originalTaskDto.Id != 0;

		private bool isChanged;
		/// <summary>
		/// Raising CanSave here keeps the save binding in step, because CanSave is derived from
		/// this flag.
		/// </summary>
		public bool IsChanged
		{
			get => isChanged;
			set
			{
				if (isChanged == value)
				{
					return;
				}
				isChanged = value;
				OnPropertyChanged(nameof(CanSave));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		private bool isNewTask;
		public bool IsNewTask
		{
			get => isNewTask;
			private set
			{
				if (isNewTask == value)
				{
					return;
				}
				isNewTask = value;
				IsChanged = true;
				OnPropertyChanged(nameof(IsNewTask));
			}
		}

		private bool isInEditMode;
		public bool IsInEditMode
		{
			get => isInEditMode;
			private set
			{
				if (isInEditMode == value)
				{
					return;
				}
				isInEditMode = value;
				IsChanged = true;
				OnPropertyChanged(nameof(IsInEditMode));
			}
		}

		public override object Icon => "WorkItemIcon";

		public override string Title => string.IsNullOrEmpty(Beschreibung)
			? "(unbenannte Aufgabe)"
			: Beschreibung;

		/// <summary>
		/// Based on the last loaded or saved status, not on the pending selection. A null status
		/// and Neu both fall to "Neue Aufgabe".
		/// </summary>
		public override string Subtitle => originalTaskDto.LatestStatus?.Status switch
		{
			TaskStatus.Abgebrochen => "Abgebrochene Aufgabe",
			TaskStatus.Erledigt => "Erledigte Aufgabe",
			TaskStatus.Hinfällig => "Hinfällige Aufgabe",
			TaskStatus.InBearbeitung => "Aufgabe in Bearbeitung",
			TaskStatus.Pausiert => "Pausierte Aufgabe",
			_ => "Neue Aufgabe"
		};

		private IEnumerable<PersonListDto> people;
		public IEnumerable<PersonListDto> People
		{
			get => people;
			private set
			{
				if (Equals(people, value))
				{
					return;
				}
				people = value;
				OnPropertyChanged(nameof(People));
			}
		}

		private bool canEditTask;
		public bool CanEditTask
		{
			get => canEditTask;
			private set
			{
				if (canEditTask == value)
				{
					return;
				}
				canEditTask = value;
				IsChanged = true;
				OnPropertyChanged(nameof(CanEditTask));
			}
		}

		private bool canEditFullTask;
		public bool CanEditFullTask
		{
			get => canEditFullTask;
			private set
			{
				if (canEditFullTask == value)
				{
					return;
				}
				canEditFullTask = value;
				IsChanged = true;
				OnPropertyChanged(nameof(CanEditFullTask));
			}
		}

		private string beschreibung;
		public string Beschreibung
		{
			get => beschreibung;
			set
			{
				if (string.Equals(beschreibung, value, StringComparison.Ordinal))
				{
					return;
				}
				beschreibung = value;
				IsChanged = true;
				OnPropertyChanged(nameof(Title));
				OnPropertyChanged(nameof(Beschreibung));
			}
		}

		private DateTime? fälligkeitsdatum;
		public DateTime? Fälligkeitsdatum
		{
			get => fälligkeitsdatum;
			set
			{
				if (fälligkeitsdatum == value)
				{
					return;
				}
				fälligkeitsdatum = value;
				IsChanged = true;
				OnPropertyChanged(nameof(Fälligkeitsdatum));
			}
		}

		private PersonListDto verantwortlicher;
		public PersonListDto Verantwortlicher
		{
			get => verantwortlicher;
			set
			{
				if (Equals(verantwortlicher, value))
				{
					return;
				}
				verantwortlicher = value;
				IsChanged = true;
				OnPropertyChanged(nameof(Verantwortlicher));
			}
		}

		private IEnumerable<TaskStatusItem> newStatusItems;
		public IEnumerable<TaskStatusItem> NewStatusItems
		{
			get => newStatusItems;
			private set
			{
				if (Equals(newStatusItems, value))
				{
					return;
				}
				newStatusItems = value;
				IsChanged = true;
				OnPropertyChanged(nameof(NewStatusItems));
			}
		}

		private TaskStatusItem selectedNewStatus;
		public TaskStatusItem SelectedNewStatus
		{
			get => selectedNewStatus;
			set
			{
				if (Equals(selectedNewStatus, value))
				{
					return;
				}
				selectedNewStatus = value;
				IsChanged = true;
				OnPropertyChanged(nameof(SelectedNewStatus));
			}
		}

		private string statusChangeComment;
		public string StatusChangeComment
		{
			get => statusChangeComment;
			set
			{
				if (string.Equals(statusChangeComment, value, StringComparison.Ordinal))
				{
					return;
				}
				statusChangeComment = value;
				IsChanged = true;
				OnStatusChangeCommentChanged();
				OnPropertyChanged(nameof(StatusChangeComment));
			}
		}

		public string LatestStatus
		{
			get
			{
				// Falls back to the enum name when the status has no display attribute name.
				TaskStatus status = originalTaskDto.LatestStatus?.Status ?? TaskStatus.Neu;
				return status.GetDisplay()?.Name ?? status.ToString();
			}
		}

		private void OnStatusChangeCommentChanged()
		{
			UpdateNewStatus();
		}

		public class TaskStatusItem : ViewModel
		{
			public TaskStatusItem(TaskStatus? taskStatus, string displayName)
			{
				TaskStatus = taskStatus;
				DisplayName = displayName;
			}

			public TaskStatus? TaskStatus { get; }

			public string DisplayName { get; }

			public override string ToString()
			{
				return DisplayName;
			}
		}

		/// <summary>
		/// Builds the choices from the TaskStatus display members, with a leading "no change"
		/// entry. Neu and the current status are filtered out. The null entry survives the filter,
		/// because null compares unequal to both. Example: with current InBearbeitung, the list
		/// holds "no change" plus every status except Neu and InBearbeitung.
		/// </summary>
		private static IEnumerable<TaskStatusItem> CreateNewStatusItems(TaskStatus currentStatus)
		{
			var taskStatusDisplayMembers = (IEnumerable<EnumerationExtension.EnumerationMember>) new EnumerationExtension(typeof (TaskStatus)).ProvideValue(null);
			var taskStatusItems = new List<TaskStatusItem>
				{new TaskStatusItem(null, "(Keine Statusänderung)")};
			foreach (var taskStatusDisplayMember in taskStatusDisplayMembers)
			{
				taskStatusItems.Add(new TaskStatusItem((TaskStatus) taskStatusDisplayMember.Value, taskStatusDisplayMember.DisplayString));
			}
			return taskStatusItems.Where(item => item.TaskStatus != TaskStatus.Neu && item.TaskStatus != currentStatus);
		}

		/// <summary>
		/// Suggests the usual next step: Neu goes to InBearbeitung, InBearbeitung goes to Erledigt,
		/// and every other status has no suggestion.
		/// </summary>
		private static TaskStatus? GetDefaultNextStatus(TaskStatus? currentStatus)
		{
			switch (currentStatus)
			{
				case TaskStatus.Neu:
					return TaskStatus.InBearbeitung;
				case TaskStatus.InBearbeitung:
					return TaskStatus.Erledigt;
				default:
					return null;
			}
		}

		/// <summary>
		/// Runs when the comment changes. It only acts for a task that already has a status and
		/// while "no change" is selected, so a choice the user made is never overwritten.
		/// </summary>
		public void UpdateNewStatus()
		{
			TaskStatus? latestStatus = originalTaskDto.LatestStatus?.Status;
			if (latestStatus != null && SelectedNewStatus != null)
			{
				if (SelectedNewStatus.TaskStatus == null)
				{
					TaskStatus? defaultNextStatus = GetDefaultNextStatus(latestStatus);
					// When no next status is suggested, the null comparison matches the "no
					// change" entry again. Example: latest Erledigt gives null, so the selection
					// stays on "no change".
					SelectedNewStatus = NewStatusItems.FirstOrDefault(s => s.TaskStatus == defaultNextStatus);
				}
			}
		}

		/// <summary>
		/// Shared expander state for the task section. The setter below writes each change back, so
		/// the next editor opens the same way.
		/// </summary>
		private readonly ExpanderState taskExpanderState;

		private bool isTaskExpanded;
		public bool IsTaskExpanded
		{
			get => isTaskExpanded;
			set
			{
				if (isTaskExpanded == value)
				{
					return;
				}
				isTaskExpanded = value;
				OnPropertyChanged(nameof(IsTaskExpanded));
				taskExpanderState.IsExpanded = value;
			}
		}

		private readonly ExpanderState statusChangeExpanderState;

		private bool isStatusChangeExpanded;
		public bool IsStatusChangeExpanded
		{
			get => isStatusChangeExpanded;
			set
			{
				if (isStatusChangeExpanded == value)
				{
					return;
				}
				isStatusChangeExpanded = value;
				OnPropertyChanged(nameof(IsStatusChangeExpanded));
				statusChangeExpanderState.IsExpanded = value;
			}
		}

		private readonly ExpanderState statusListExpanderState;

		private bool isStatusListExpanded;
		public bool IsStatusListExpanded
		{
			get => isStatusListExpanded;
			set
			{
				if (isStatusListExpanded == value)
				{
					return;
				}
				isStatusListExpanded = value;
				OnPropertyChanged(nameof(IsStatusListExpanded));
				statusListExpanderState.IsExpanded = value;
			}
		}

		private IEnumerable<TaskStatusListItem> statusListItems;
		public IEnumerable<TaskStatusListItem> StatusListItems
		{
			get => statusListItems;
			private set
			{
				if (Equals(statusListItems, value))
				{
					return;
				}
				statusListItems = value;
				IsChanged = true;
				OnPropertyChanged(nameof(StatusListItems));
			}
		}

		private static IEnumerable<TaskStatusListItem> CreateStatusListItems(IEnumerable<TaskStatusListItemDto> taskStatusListItemDtos)
		{
			return taskStatusListItemDtos.Select(taskStatusListItemDto => new TaskStatusListItem(taskStatusListItemDto));
		}

		private IEnumerable<GroupItem> attachedObjectPreviewControls;
		public IEnumerable<GroupItem> AttachedObjectPreviewControls
		{
			get => attachedObjectPreviewControls;
			private set
			{
				if (Equals(attachedObjectPreviewControls, value))
				{
					return;
				}
				attachedObjectPreviewControls = value;
				OnPropertyChanged(nameof(AttachedObjectPreviewControls));
			}
		}

		private string attachedObjectEntityDisplayName;
		public string AttachedObjectEntityDisplayName
		{
			get => attachedObjectEntityDisplayName;
			private set
			{
				if (string.Equals(attachedObjectEntityDisplayName, value, StringComparison.Ordinal))
				{
					return;
				}
				attachedObjectEntityDisplayName = value;
				OnPropertyChanged(nameof(AttachedObjectEntityDisplayName));
			}
		}

		private string attachedObjectGoToText;
		public string AttachedObjectGoToText
		{
			get => attachedObjectGoToText;
			private set
			{
				if (string.Equals(attachedObjectGoToText, value, StringComparison.Ordinal))
				{
					return;
				}
				attachedObjectGoToText = value;
				OnPropertyChanged(nameof(AttachedObjectGoToText));
			}
		}

		private bool canRevealAttachedObject;
		public bool CanRevealAttachedObject
		{
			get => canRevealAttachedObject;
			private set
			{
				if (canRevealAttachedObject == value)
				{
					return;
				}
				canRevealAttachedObject = value;
				OnPropertyChanged(nameof(CanRevealAttachedObject));
			}
		}

		public ICommand RevealAttachedObjectCommand { get; }

		private void RevealAttachedObject()
		{
			ObjectActionProvider.Reveal(originalAttachedObjectDto);
		}

		/// <summary>
		/// Reads and writes the application setting used for the list preview width. Editors and
		/// lists therefore share one value.
		/// </summary>
		public double PreviewAreaWidth
		{
			get => Properties.Settings.Default.ListPreviewAreaWidth;
			set
			{
				if (PreviewAreaWidth == value)
				{
					return;
				}
				Properties.Settings.Default.ListPreviewAreaWidth = value;
				OnPropertyChanged(nameof(PreviewAreaWidth));
			}
		}

		/// <summary>
		/// Editors are equal when their task ids match. Two editors for unsaved tasks both hold 0
		/// and so compare equal.
		/// </summary>
		public override bool Equals(DocumentViewModel other)
		{
			return other is TaskEditor task && taskId == task.taskId;
		}

		/// <summary>
		/// originalTaskDto is the last state loaded or saved. Revert, Subtitle, LatestStatus and
		/// UpdateNewStatus all read from it. originalAttachedObjectDto is set once per attached
		/// object and supplies the type and id for saving.
		/// </summary>
		private int taskId;
		private TaskDto originalTaskDto;
		private Dto originalAttachedObjectDto;
	}
}
