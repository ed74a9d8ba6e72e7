using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.List.Preview;
using Telrovik.Client.Presentation.ObjectContextActions;
using Telrovik.Client.Presentation.QuickFilter;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.Settings.ViewModelSettings;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Presentation.List
{
	/// <summary>
	/// Document listing the DTOs a service call returns: the rows are item view models generated
	/// from the DTOs, filtered by the quick search, with a preview of the selected row and commands
	/// to create, open and delete.
	/// </summary>
	[CorrespondingView(typeof(List))]
	internal abstract class ListViewModel<TPreviewDto> : DocumentViewModel, IHasDataGridAccessor, IHasSettings, IDisposable
		where TPreviewDto : MinimalDto
	{
		private readonly List<(Func<object> Get, Action<object> Set)> criteria = new List<(Func<object>, Action<object>)>();
		private CancellationTokenSource loadCancellation;
		private ListDto listDto;
		private ICollection sourceObjects;
		private object selectedObject;
		private IList selectedObjects = new object[0];
		private string searchText;
		private bool showDeletedItems;
		private bool isPreviewVisible;
		private bool isLoading;
		private IDataGridAccessor dataGridAccessor;
		private DataGridLayoutInfo pendingLayoutInfo;

		protected ListViewModel()
		{
			EntityDisplay = typeof(TPreviewDto).GetAttribute<EntityDisplayAttribute>();
			PreviewControlsGenerator = new ControlItemsGenerator();
			ColumnsGenerator = new ControlItemsGenerator();
			CreateCommand = new UICommand(EntityDisplay == null ? "_Neu" : EntityDisplay.NewEntityText.FirstLetterToUpper(), "AddIcon",
				new KeyGesture(Key.N, ModifierKeys.Control), _ => Create(), CanCreate);
			OpenCommand = new UICommand("Ö_ffnen", "EditIcon", new KeyGesture(Key.Enter), _ => OpenEditor(), _ => SelectedItem != null);
			DeleteCommand = new UICommand("_Löschen", "DeleteIcon", new KeyGesture(Key.Delete), _ => Delete(), CanDelete);
			DuplicateCommand = new UICommand("_Duplizieren", "CopyIcon", null, _ => Duplicate(), _ => CanDuplicate());
			RefreshCommand = new UICommand("Aktualisiere_n", "RefreshIcon", new KeyGesture(Key.F5), _ => RefreshLists());
			SearchMenuItems = SearchMenuItemGenerator.GenerateSearchMenuItems<TPreviewDto>(FilterList).ToArray();
		}

		public EntityDisplayAttribute EntityDisplay { get; }

		public override string Title => EntityDisplay?.PluralName ?? base.Title;

		public override object Icon => EntityDisplay?.IconResourceString;

		/// <summary>
		/// Generator of the controls shown in the preview of the selected row.
		/// </summary>
		protected ControlItemsGenerator PreviewControlsGenerator { get; }

		/// <summary>
		/// Generator of the configuration of the list's columns.
		/// </summary>
		protected ControlItemsGenerator ColumnsGenerator { get; }

		/// <summary>
		/// The type of the rows; generated from <typeparamref name="TPreviewDto"/> and its subtypes.
		/// </summary>
		protected virtual Type ItemViewModelType => typeof(ListItemViewModel<TPreviewDto>);

		public UICommand CreateCommand { get; protected set; }

		public UICommand OpenCommand { get; }

		public UICommand DeleteCommand { get; }

		public UICommand DuplicateCommand { get; }

		public IEnumerable<SearchMenuItem<TPreviewDto>> SearchMenuItems { get; }

		/// <summary>
		/// The columns of the list: the fields of the rows, formatted as configured with
		/// <see cref="HasColumn{TProperty}"/>.
		/// </summary>
		public IEnumerable<ListColumn> ListColumns => ColumnsGenerator.GetColumns(typeof(TPreviewDto), ItemViewModelType);

		/// <summary>
		/// The actions on the selected row offered in its context menu.
		/// </summary>
		public IEnumerable<ObjectContextAction> ContextActions { get; } = ObjectContextActionProvider.GetActions<TPreviewDto>();

		public IDataGridAccessor DataGridAccessor
		{
			get => dataGridAccessor;
			set
			{
				dataGridAccessor = value;
				// A view restored before its grid was shown gets the saved layout when the grid comes.
				if (pendingLayoutInfo != null && value is IDataGridLayoutStore layoutStore)
				{
					layoutStore.DataGridLayoutInfo = pendingLayoutInfo;
					pendingLayoutInfo = null;
				}
			}
		}

		public ListDto ListDto
		{
			get => listDto;
			private set
			{
				listDto = value;
				OnListDtoChanged();
				OnPropertyChanged(nameof(ListDto));
				OnPropertyChanged(nameof(IsLoadingInitialList));
				OnPropertyChanged(nameof(Subtitle));
				RequeryCommands();
			}
		}

		public IEnumerable<TPreviewDto> SourceDtos => ListDto?.List?.OfType<TPreviewDto>() ?? Enumerable.Empty<TPreviewDto>();

		/// <summary>
		/// The rows shown in the list, one item view model per DTO.
		/// </summary>
		public ICollection SourceObjects => sourceObjects;

		public object SelectedObject
		{
			get => selectedObject;
			set
			{
				if (Equals(selectedObject, value))
					return;
				selectedObject = value;
				OnPropertyChanged(nameof(SelectedObject));
				OnPropertyChanged(nameof(SelectedItem));
				OnPropertyChanged(nameof(PreviewControls));
				OnPropertyChanged(nameof(PreviewTabControl));
				OnSelectionChanged();
				RequeryCommands();
			}
		}

		/// <summary>
		/// The rows selected in the grid.
		/// </summary>
		public IList SelectedObjects
		{
			get => selectedObjects;
			set
			{
				selectedObjects = value ?? new object[0];
				OnPropertyChanged(nameof(SelectedObjects));
				OnPropertyChanged(nameof(SelectedDtos));
				OnPropertyChanged(nameof(PreviewTabControl));
				RequeryCommands();
			}
		}

		public TPreviewDto SelectedItem => GetDto(SelectedObject);

		public IEnumerable<TPreviewDto> SelectedDtos
		{
			get
			{
				var dtos = SelectedObjects.Cast<object>().Select(GetDto).Where(d => d != null).ToArray();
				return dtos.Length > 0 || SelectedItem == null ? dtos : new[] { SelectedItem };
			}
		}

		/// <summary>
		/// The controls of the preview of the selected rows: the header group (e.g. a person's
		/// picture, the preview control registered for the type, what is selected) first, then the
		/// fields of the selected row.
		/// </summary>
		public IEnumerable<GroupItem> PreviewControls => SelectedItem == null
			? Enumerable.Empty<GroupItem>()
			: Preview.PreviewControlsGenerator.GeneratePreviewControlItems(PreviewControlsGenerator, SelectedItem, SelectedDtos);

		/// <summary>
		/// The preview as tabs: the fields, and the files and tasks of one selected row whose DTO has them.
		/// </summary>
		public PreviewTabControlViewModel PreviewTabControl => SelectedItem == null
			? null
			: new PreviewTabControlViewModel(PreviewControls, SelectedItem as IHasAttachments, SelectedDtos.ToArray<MinimalDto>());

		public bool IsPreviewVisible
		{
			get => isPreviewVisible;
			set
			{
				if (isPreviewVisible == value)
					return;
				isPreviewVisible = value;
				OnPropertyChanged(nameof(IsPreviewVisible));
			}
		}

		/// <summary>
		/// True until the list has been loaded the first time.
		/// </summary>
		public bool IsLoadingInitialList => ListDto == null;

		public bool IsLoading
		{
			get => isLoading;
			private set
			{
				if (isLoading == value)
					return;
				isLoading = value;
				OnPropertyChanged(nameof(IsLoading));
			}
		}

		public virtual bool CanSeeDeletedItems => true;

		public bool ShowDeletedItems
		{
			get => showDeletedItems;
			set
			{
				if (showDeletedItems == value)
					return;
				showDeletedItems = value;
				OnPropertyChanged(nameof(ShowDeletedItems));
				if (ListDto != null)
					RefreshLists();
			}
		}

		public string SearchText
		{
			get => searchText;
			set
			{
				if (searchText == value)
					return;
				bool starting = string.IsNullOrEmpty(searchText) && !string.IsNullOrEmpty(value);
				bool ending = !string.IsNullOrEmpty(searchText) && string.IsNullOrEmpty(value);
				searchText = value;
				if (starting)
					OnSearchStarting();
				OnPropertyChanged(nameof(SearchText));
				FilterList();
				if (ending)
					OnSearchEnded();
			}
		}

		/// <summary>
		/// The criteria the list was loaded with, shown above the list.
		/// </summary>
		public virtual string SearchCriteriaText => ShowDeletedItems ? "Gelöschte Elemente werden angezeigt" : null;

		public abstract Task<ListDto> GetListDto(CancellationToken cancellationToken);

		public override async Task Load()
		{
			loadCancellation?.Cancel();
			var cancellation = loadCancellation = new CancellationTokenSource();
			IsLoading = true;
			try
			{
				ListDto result = await GetListDto(cancellation.Token);
				if (!cancellation.IsCancellationRequested)
					ListDto = result;
			}
			finally
			{
				if (ReferenceEquals(loadCancellation, cancellation))
					IsLoading = false;
			}
		}

		/// <summary>
		/// Loads the list again, keeping the selection where the row is still there.
		/// </summary>
		public async void RefreshLists()
		{
			int? selectedId = SelectedItem?.Id;
			try
			{
				await Load();
			}
			catch (CommunicationException ex)
			{
				ShowDialog(new TaskDialog
				{
					Caption = "Fehler beim Laden",
					InstructionText = "Die Liste konnte nicht geladen werden",
					Text = ex.Message,
					Icon = TaskDialogStandardIcon.Error
				});
				return;
			}
			if (selectedId != null)
				SelectedObject = SourceObjects?.Cast<object>().FirstOrDefault(o => GetDto(o)?.Id == selectedId);
		}

		/// <summary>
		/// Rebuilds the rows from the loaded DTOs.
		/// </summary>
		protected virtual void RefreshItems()
		{
			SetSourceObjects(CreateSourceObjects());
			FilterList();
		}

		/// <summary>
		/// Called when a new list has been loaded; rebuilds the rows.
		/// </summary>
		protected virtual void OnListDtoChanged()
		{
			RefreshItems();
		}

		protected virtual IEnumerable CreateSourceObjects()
		{
			return SourceDtos.Select(d => new ListItemViewModel<TPreviewDto>(d)).ToArray();
		}

		protected void SetSourceObjects(IEnumerable objects)
		{
			var collection = new ObservableCollection<object>(objects.Cast<object>());
			ICollectionView view = CollectionViewSource.GetDefaultView(collection);
			view.Filter = FilterItem;
			sourceObjects = collection;
			OnPropertyChanged(nameof(SourceObjects));
		}

		/// <summary>
		/// Applies the quick search to the rows.
		/// </summary>
		protected void FilterList()
		{
			OnFiltering();
			if (SourceObjects != null)
				CollectionViewSource.GetDefaultView(SourceObjects)?.Refresh();
			OnPropertyChanged(nameof(Subtitle));
		}

		protected virtual void OnFiltering()
		{
		}

		protected virtual bool FilterItem(object item) => QuickFilterMatcher.IsMatchingItem(SearchText, item, SearchMenuItems);

		protected virtual void OnSearchStarting()
		{
		}

		protected virtual void OnSearchEnded()
		{
		}

		protected virtual void OnSelectionChanged()
		{
		}

		/// <summary>
		/// Makes the bound buttons and menu items ask again whether the commands can run, after the
		/// list or the selection changed.
		/// </summary>
		private void RequeryCommands()
		{
			foreach (UICommand command in new[] { CreateCommand, OpenCommand, DeleteCommand, DuplicateCommand })
				command?.Requery();
		}

		protected void Create()
		{
			if (CanCreate(null))
				OpenCreateEditor();
		}

		public virtual bool CanCreate(object parameter) => ListDto?.CanCreate ?? false;

		protected virtual bool CanDelete(object parameter) => SelectedDtos.Any(d => !(d is INotDeletable nd) || !nd.DeletedAt.HasValue);

		public virtual bool CanDuplicate() => false;

		public virtual void Duplicate()
		{
		}

		/// <summary>
		/// Opens the selected row; by default its preview is shown.
		/// </summary>
		protected virtual void OpenEditor()
		{
			IsPreviewVisible = true;
		}

		/// <summary>
		/// Opens the editor of a new object; lists that cannot create objects do nothing.
		/// </summary>
		protected virtual void OpenCreateEditor()
		{
		}

		protected virtual void DeleteItem(int id)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The question asked before the given rows are deleted.
		/// </summary>
		protected virtual string GetDeleteDialogText(IEnumerable<TPreviewDto> itemsToDelete)
		{
			int count = itemsToDelete.Count();
			return count == 1
				? $"Möchten Sie {itemsToDelete.First()} wirklich löschen?"
				: $"Möchten Sie die {count} ausgewählten {EntityDisplay?.PluralName ?? "Elemente"} wirklich löschen?";
		}

		/// <summary>
		/// Deletes the selected rows after asking, then loads the list again.
		/// </summary>
		protected virtual void Delete()
		{
			TPreviewDto[] itemsToDelete = SelectedDtos.ToArray();
			if (itemsToDelete.Length == 0)
				return;
			var dialog = EntityDisplay != null ? DeleteExtensions.GetDialog<TPreviewDto>(EntityDisplay, true, itemsToDelete.Length > 1) : new TaskDialog
			{
				Caption = "Löschen",
				StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No,
				Icon = TaskDialogStandardIcon.Warning
			};
			dialog.InstructionText = GetDeleteDialogText(itemsToDelete);
			if (ShowDialog(dialog) != TaskDialogResult.Yes)
				return;
			try
			{
				using (new WaitCursor())
				{
					if (this is ICanMassDelete massDelete)
						massDelete.DeleteItems(itemsToDelete.Select(d => d.Id));
					else
						foreach (TPreviewDto dto in itemsToDelete)
							DeleteItem(dto.Id);
				}
			}
			catch (FaultException ex)
			{
				ShowDialog(new TaskDialog
				{
					Caption = "Löschen fehlgeschlagen",
					InstructionText = "Löschen fehlgeschlagen",
					Text = ex.Message,
					Icon = TaskDialogStandardIcon.Error
				});
			}
			RefreshLists();
		}

		/// <summary>
		/// The DTO a row shows: the row itself or the DTO of its item view model.
		/// </summary>
		protected static TPreviewDto GetDto(object item) => item as TPreviewDto ?? (item as IListItemViewModel<TPreviewDto>)?.Dto;

		public ControlItemPropertyConfiguration<TPreviewDto> HasProperty<TProperty>(Expression<Func<TPreviewDto, TProperty>> memberExpression) =>
			ControlItemPropertyConfiguration<TPreviewDto>.ForProperty(PreviewControlsGenerator, memberExpression);

		public ControlItemPropertyConfiguration<TPreviewDto> HasColumn<TProperty>(Expression<Func<TPreviewDto, TProperty>> memberExpression) =>
			ControlItemPropertyConfiguration<TPreviewDto>.ForProperty(ColumnsGenerator, memberExpression);

		public void HasGroup(string groupName, Func<TPreviewDto, bool> readOnlyCondition = null)
		{
			if (!PreviewControlsGenerator.DisplayGroupConfigurations.ContainsKey(groupName))
				PreviewControlsGenerator.DisplayGroupConfigurations[groupName] = new DisplayGroupAttributeConfiguration();
			if (readOnlyCondition != null)
				PreviewControlsGenerator.DisplayGroupConfigurations[groupName].ReadOnlyCondition = o => readOnlyCondition((TPreviewDto)o);
		}

		/// <summary>
		/// Registers a search criterion: its current values are saved with the settings and
		/// restored from them.
		/// </summary>
		protected void CriteriaHandler<TCriteria>(Func<TCriteria> get, Action<TCriteria> set)
		{
			criteria.Add((() => get(), o => set((TCriteria)o)));
		}

		protected IEnumerable<ViewModelSettingsPropertyValue> GetCriteriaPropertyValues()
		{
			foreach (var (get, _) in criteria)
			{
				object values = get();
				foreach (PropertyInfo property in values.GetType().GetProperties())
					yield return new ViewModelSettingsPropertyValue { PropertyName = property.Name, Value = property.GetValue(values) };
			}
		}

		public override bool AreCriteriaEqual(DocumentViewModel other) =>
			other != null && other.GetType() == GetType()
			&& GetCriteriaPropertyValues().SequenceEqual(((ListViewModel<TPreviewDto>)other).GetCriteriaPropertyValues());

		public virtual ViewModelSettings GetSettings()
		{
			var settings = GetSettings<ViewModelSettings>();
			settings.CriteriaPropertyValues.AddRange(GetCriteriaPropertyValues());
			return settings;
		}

		/// <summary>
		/// New settings of the given type holding the grid's layout.
		/// </summary>
		protected TSettings GetSettings<TSettings>() where TSettings : ViewModelSettings, new()
		{
			DataGridAccessor?.UpdateDataGridLayoutInfo();
			return new TSettings
			{
				ViewModelType = GetType().FullName,
				DataGridLayoutInfo = (DataGridAccessor as IDataGridLayoutStore)?.DataGridLayoutInfo
			};
		}

		public void ApplySettings(ViewModelSettings settings)
		{
			RestoreSettings(settings);
			// Before the first load (a saved view opened from the menu) Open loads the list.
			if (ListDto != null)
				RefreshLists();
		}

		protected virtual void RestoreSettings(ViewModelSettings viewModelSettings)
		{
			if (viewModelSettings.DataGridLayoutInfo != null && DataGridAccessor is IDataGridLayoutStore layoutStore)
				layoutStore.DataGridLayoutInfo = viewModelSettings.DataGridLayoutInfo;
			else
				pendingLayoutInfo = viewModelSettings.DataGridLayoutInfo;
			foreach (var (get, set) in criteria)
			{
				object values = get();
				ConstructorInfo constructor = values.GetType().GetConstructors().First();
				object[] arguments = constructor.GetParameters()
					.Select(p => viewModelSettings.TryGetCriteriaPropertyValue(p.Name, p.ParameterType, out object value) ? value : values.GetType().GetProperty(p.Name).GetValue(values))
					.ToArray();
				set(constructor.Invoke(arguments));
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				loadCancellation?.Cancel();
		}

		public override void OnClosed()
		{
			base.OnClosed();
			Dispose();
		}
	}

}
