using System;
using System.Linq;
using System.ServiceModel;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Presentation.Editor;

namespace Telrovik.Client.Presentation.List
{
	/// <summary>
	/// List whose rows are edited in a dialog built from the list's property configuration
	/// (<see cref="ListViewModel{TPreviewDto}.HasProperty{TProperty}"/>) and saved one by one.
	/// </summary>
	internal abstract class EditableListViewModel<T> : ListViewModel<T>, IEditableList
		where T : Dto
	{
		private bool editMode;

		/// <summary>
		/// True while a row is edited.
		/// </summary>
		public bool EditMode
		{
			get => editMode;
			private set
			{
				if (editMode == value)
					return;
				editMode = value;
				OnPropertyChanged(nameof(EditMode));
				OnPropertyChanged(nameof(IsEditBtnVisible));
			}
		}

		public virtual bool IsEditBtnVisible => !EditMode && SelectedItem != null;

		/// <summary>
		/// Saves the row and returns its id.
		/// </summary>
		protected abstract int InternalSave(T sourceObject);

		protected override void OpenEditor()
		{
			if (SelectedItem != null)
				Edit(SelectedItem);
		}

		protected override void OpenCreateEditor()
		{
			OpenCreateEditor(Activator.CreateInstance<T>());
		}

		protected void OpenCreateEditor(T dto)
		{
			Edit(dto);
		}

		private void Edit(T dto)
		{
			EditMode = true;
			try
			{
				EditorDialogViewModel<T> dialog = null;
				dialog = new EditorDialogViewModel<T>(dto, PreviewControlsGenerator, () => Save(dto, dialog));
				dialog.ShowDialog(this);
			}
			finally
			{
				EditMode = false;
			}
			RefreshLists();
		}

		/// <summary>
		/// A fault of the server is shown in the dialog's annotations, and the dialog stays open.
		/// </summary>
		private bool Save(T dto, EditorDialogViewModel<T> dialog)
		{
			try
			{
				dto.Id = InternalSave(dto);
				return true;
			}
			catch (FaultException ex)
			{
				dialog.Annotations = AnnotationFault.FromFault(ex).ToArray();
				return false;
			}
		}
	}

	/// <summary>
	/// Editable list whose loaded list is of the type <typeparamref name="TList"/>.
	/// </summary>
	internal abstract class EditableListViewModel<T, TList> : EditableListViewModel<T>
		where T : Dto
		where TList : ListDto
	{
		public TList List => (TList)ListDto;
	}
}
