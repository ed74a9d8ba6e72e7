using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Editor;
using Telrovik.BusinessObjects.Errors;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Presentation.Editor
{
	/// <summary>
	/// Document editing one object: loads its editor DTO by id, shows the fields the
	/// <see cref="ControlItemsGenerator"/> builds, tracks their changes and saves, reverts, reloads
	/// and deletes the object.
	/// </summary>
	[CorrespondingView(typeof(Editor))]
	internal abstract class EditorViewModel<TDto, TEditorDto> : EditorViewModel
		where TDto : Dto
		where TEditorDto : EditorDto<TDto>
	{
		private readonly ControlItemsGenerator controlItemsGenerator = new ControlItemsGenerator();
		private int id;
		private TEditorDto editorDto;
		private IEnumerable<GroupItem> controls = Enumerable.Empty<GroupItem>();
		private IEnumerable<Annotation> annotations = Enumerable.Empty<Annotation>();
		private IEnumerable<EditorActionDto> actions = Enumerable.Empty<EditorActionDto>();

		protected EditorViewModel(int id)
		{
			this.id = id;
			EntityDisplay = typeof(TDto).GetAttribute<EntityDisplayAttribute>();
			SaveCommand = new UICommand("Speichern", "SaveIcon", new KeyGesture(Key.S, ModifierKeys.Control), _ => AcceptChanges(), _ => CanSave);
			RevertCommand = new UICommand("Zurücksetzen", "UndoIcon", new KeyGesture(Key.Z, ModifierKeys.Control), _ => RevertChanges(), _ => IsChanged);
			RefreshCommand = new UICommand("Aktualisiere_n", "RefreshIcon", new KeyGesture(Key.F5), async _ => await Load(), _ => this.id != 0);
			DeleteCommand = new UICommand("_Löschen", "DeleteIcon", null, _ => OnDelete(), _ => this.id != 0 && SourceObject?.IsWritable == true);
			ExecuteActionCommand = new RelayCommand(async action => await SafeExecutor.ExecuteAsync(() => EditorActionExecutor.Execute(SourceObject, (EditorActionDto)action, Icon)), _ => this.id != 0);
		}

		/// <summary>
		/// Loads the editor DTO of the object with the given id.
		/// </summary>
		protected abstract Func<int, TEditorDto> Get { get; }

		/// <summary>
		/// Saves <see cref="SourceObject"/> and returns its id.
		/// </summary>
		protected abstract int SaveInternal();

		protected abstract void Delete();

		public int Id => id;

		public TEditorDto EditorDto
		{
			get => editorDto;
			private set
			{
				editorDto = value;
				OnPropertyChanged(nameof(EditorDto));
				OnPropertyChanged(nameof(SourceObject));
				OnPropertyChanged(nameof(Title));
			}
		}

		public TDto SourceObject => EditorDto?.Dto;

		public UICommand RevertCommand { get; }

		public UICommand DeleteCommand { get; }

		/// <summary>
		/// The groups of fields of the object.
		/// </summary>
		public IEnumerable<GroupItem> Controls
		{
			get => controls;
			private set
			{
				foreach (ControlItem item in controls.SelectMany(g => g.Items))
				{
					item.PropertyChanged -= OnControlItemChanged;
					item.Dispose();
				}
				controls = value;
				foreach (ControlItem item in controls.SelectMany(g => g.Items))
					item.PropertyChanged += OnControlItemChanged;
				OnPropertyChanged(nameof(Controls));
			}
		}

		/// <summary>
		/// The notes above the fields: those of the object (<see cref="GetAnnotations"/>) and those
		/// of the last save that failed.
		/// </summary>
		public IEnumerable<Annotation> Annotations
		{
			get => annotations;
			protected set
			{
				annotations = value;
				OnPropertyChanged(nameof(Annotations));
			}
		}

		/// <summary>
		/// The actions set up for the object's type (a program or an address built from its values),
		/// offered in the toolbar.
		/// </summary>
		public IEnumerable<EditorActionDto> Actions
		{
			get => actions;
			private set
			{
				actions = value;
				OnPropertyChanged(nameof(Actions));
			}
		}

		/// <summary>
		/// Runs the <see cref="EditorActionDto"/> given as parameter on the saved object.
		/// </summary>
		public ICommand ExecuteActionCommand { get; }

		public override string Title => id == 0 && EntityDisplay != null ? EntityDisplay.NewEntityText.FirstLetterToUpper() : SourceObject?.ToString() ?? base.Title;

		public override object Icon => EntityDisplay?.IconResourceString;

		public override bool CanSave => IsChanged && SourceObject?.IsWritable != false;

		public override Task Load()
		{
			SetEditorDto(LoadEditorDto());
			return Task.CompletedTask;
		}

		/// <summary>
		/// The editor DTO shown when the editor is loaded; by default the saved object of the id.
		/// </summary>
		protected virtual TEditorDto LoadEditorDto() => Get(id);

		/// <summary>
		/// Shows the given editor DTO, e.g. an empty one for a new object.
		/// </summary>
		protected void SetEditorDto(TEditorDto dto)
		{
			EditorDto = dto;
			Controls = controlItemsGenerator.GetControls(SourceObject, SourceObject?.IsWritable != false, false, false, false, id == 0)
				.Select(g => new GroupItem { Header = g.Key, Items = g.ToList() })
				.ToArray();
			controlItemsGenerator.SetFirstInputControlItemOfGroups(Controls);
			IsChanged = id == 0;
			Annotations = GetAnnotations().ToArray();
			Actions = id == 0 ? Enumerable.Empty<EditorActionDto>() : EditorDto?.Actions ?? Service.Instance.Client.GetEditorActions(SourceObject);
			RequeryCommands();
		}

		/// <summary>
		/// The notes of the loaded object: that it was deleted, and by whom.
		/// </summary>
		protected virtual IEnumerable<Annotation> GetAnnotations()
		{
			if (SourceObject is INotDeletable deletable && deletable.DeletedAt.HasValue)
				yield return new AnnotationDeleted(deletable);
		}

		/// <summary>
		/// Makes the bound buttons ask again whether the commands can run, after the object or its
		/// changes changed.
		/// </summary>
		private void RequeryCommands()
		{
			foreach (UICommand command in new[] { SaveCommand, RevertCommand, RefreshCommand, DeleteCommand })
				command.Requery();
		}

		public ControlItemPropertyConfiguration<TDto> HasProperty<TProperty>(Expression<Func<TDto, TProperty>> memberExpression) =>
			ControlItemPropertyConfiguration<TDto>.ForProperty(controlItemsGenerator, memberExpression);

		/// <summary>
		/// Checks and saves the object, then shows it as saved.
		/// </summary>
		public override void AcceptChanges()
		{
			var errors = Controls.SelectMany(g => g.Items).SelectMany(c => c.GetErrors(nameof(ControlItem.Value)).Cast<ValidationError>()).ToList();
			if (!errors.Any() && !SourceObject.Validate())
				errors.AddRange(SourceObject.ValidationErrors);
			if (errors.Any())
			{
				ShowDialog(new TaskDialog
				{
					Caption = "Speichern fehlgeschlagen",
					Icon = TaskDialogStandardIcon.Error,
					InstructionText = (EntityDisplay?.NameWithArticle ?? "Das Objekt").FirstLetterToUpper() + " kann nicht gespeichert werden",
					Text = string.Join(Environment.NewLine, errors.Select(e => "● " + e.Message))
				});
				return;
			}
			try
			{
				using (new WaitCursor())
				{
					id = SaveInternal();
					SetEditorDto(Get(id));
				}
			}
			catch (FaultException ex)
			{
				Annotations = GetAnnotations().Concat(GetSaveAnnotations(ex)).ToArray();
			}
		}

		/// <summary>
		/// The notes of a save the server refused. Where the object was saved by someone else since
		/// it was loaded, that change is taken into the fields the user did not change, and the next
		/// save goes through.
		/// </summary>
		private IEnumerable<Annotation> GetSaveAnnotations(FaultException fault)
		{
			if (id == 0 || EntityDisplay == null || !(SourceObject is IHasChangeData sent) || fault is FaultException<ValidationFault> || fault is FaultException<EntityNotFoundFault>)
				return AnnotationFault.FromFault(fault);
			TDto saved;
			try
			{
				saved = Get(id).Dto;
			}
			catch (FaultException)
			{
				return AnnotationFault.FromFault(fault);
			}
			if (!(saved is IHasChangeData savedChanges) || savedChanges.ModifiedAt == sent.ModifiedAt)
				return AnnotationFault.FromFault(fault);

			var items = Controls.SelectMany(g => g.Items).Where(i => i.PropertyInfo != null && i.PropertyInfo.DeclaringType.IsInstanceOfType(saved)).ToArray();
			var changed = items.Select(i => (Item: i, Change: i.GetChanges(i.PropertyInfo.GetValue(saved)))).Where(c => c.Change != null).ToArray();
			// A conflict: a field the user changed was also saved changed by the other.
			bool conflict = changed.Any(c => c.Item.HasChanged);
			foreach (ControlItem item in items)
			{
				if (item is IMergesChanges merging)
					merging.MergeChanges(saved);
				else
					item.TakeSavedValue(saved);
			}
			sent.ModifiedAt = savedChanges.ModifiedAt;
			sent.ModifiedBy = savedChanges.ModifiedBy;
			return new Annotation[]
			{
				new AnnotationConcurrentModification(EntityDisplay, savedChanges.ModifiedAt, savedChanges.ModifiedBy,
					conflict, changed.Select(c => c.Change).ToArray())
			};
		}

		private void RevertChanges()
		{
			foreach (ControlItem item in Controls.SelectMany(g => g.Items))
				item.Revert();
			IsChanged = false;
			RequeryCommands();
		}

		private void OnDelete()
		{
			var dialog = EntityDisplay != null ? DeleteExtensions.GetDialog<TDto>(EntityDisplay) : new TaskDialog
			{
				Caption = "Löschen",
				InstructionText = $"Möchten Sie {SourceObject} wirklich löschen?",
				StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No,
				Icon = TaskDialogStandardIcon.Warning
			};
			if (ShowDialog(dialog) != TaskDialogResult.Yes)
				return;
			try
			{
				Delete();
				DockingManagerViewModel.Instance.Close(this);
			}
			catch (FaultException ex)
			{
				ShowDialog(new TaskDialog
				{
					Caption = "Löschen fehlgeschlagen",
					Icon = TaskDialogStandardIcon.Error,
					InstructionText = "Löschen fehlgeschlagen",
					Text = ex.Message
				});
			}
		}

		private void OnControlItemChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ControlItem.HasChanged))
			{
				IsChanged = id == 0 || Controls.SelectMany(g => g.Items).Any(c => c.HasChanged);
				RequeryCommands();
			}
		}

		/// <summary>
		/// Editors of the same type are equal when they edit the same saved object.
		/// </summary>
		public override bool Equals(DocumentViewModel other) =>
			ReferenceEquals(this, other) || other != null && other.GetType() == GetType() && id != 0 && ((EditorViewModel<TDto, TEditorDto>)other).id == id;
	}
}
