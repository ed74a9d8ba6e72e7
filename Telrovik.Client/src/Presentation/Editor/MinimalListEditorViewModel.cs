/*
 * A generic dialog view model for editing a list of DTOs. Load fills SourceObjectViewModels from
 * the abstract GetList and wraps each DTO. Create, RemoveSelectedSourceObject and UndeleteCommand
 * change that collection or the deleted flag of an entry. The default action passes the entries
 * that are not deleted to SaveList. Selecting an entry rebuilds ControlItems from the shared
 * controlItemsGenerator, which subclasses configure through HasProperty. When T implements
 * IHasDeletedState, removing an entry only flags it, and a filter on the default collection view
 * hides flagged entries. Otherwise the entry is taken out of the collection.
 */
using Telrovik.Client.Presentation.WpfHelpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Errors;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Utils;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Presentation.Editor
{
   [CorrespondingView(typeof(MinimalListEditorWindow))]
   internal abstract class MinimalListEditorViewModel<T> : MinimalListEditorViewModel where T : MinimalDto, new()
   {
      /// <summary>
      /// Read once per closed type T, and feeds every display text built below.
      /// </summary>
      private static readonly EntityDisplayAttribute entityDisplay = typeof(T).GetAttribute<EntityDisplayAttribute>();
      private readonly ControlItemsGenerator controlItemsGenerator;
      private readonly string errorInstructionText;
      private bool showDeletedSourceObjects;
      private SourceObjectViewModel<T> selectedSourceObjectViewModel;
      private IEnumerable<ControlItem> controlItems;

      public string Title { get; } = $@"{MinimalListEditorViewModel<T>.entityDisplay.PluralName} bearbeiten";
      public string EntityName { get; } = MinimalListEditorViewModel<T>.entityDisplay.Name;
      public string ShowDeletedText { get; } = $@"Gelöschte {MinimalListEditorViewModel<T>.entityDisplay.PluralName} einblenden";
      /// <summary>
      /// Chooses between the flag-and-filter deletion mode and the real-removal deletion mode, both
      /// in the constructor and in RemoveSelectedSourceObject.
      /// </summary>
      public bool SourceObjectsHaveDeletedState { get; } = typeof(T).Implements<IHasDeletedState>();
      public ObservableCollection<SourceObjectViewModel<T>> SourceObjectViewModels { get; } = new ObservableCollection<SourceObjectViewModel<T>>();

      protected MinimalListEditorViewModel()
      {
         this.controlItemsGenerator = new ControlItemsGenerator();
         this.errorInstructionText = $@"Die {MinimalListEditorViewModel<T>.entityDisplay.PluralName.FirstLetterToUpper()} konnten nicht gespeichert werden";
         this.CreateCommand = new UICommand($@"{MinimalListEditorViewModel<T>.entityDisplay.Name} hinzufügen", "AddIcon", new KeyGesture(Key.N, ModifierKeys.Control), (obj) => this.Create());
         // Enabled only when an entry is selected and not already flagged. A null selection yields
         // null, which is not equal to false.
         this.RemoveSelectedSourceObjectCommand = new UICommand($@"{MinimalListEditorViewModel<T>.entityDisplay.Name} entfernen", "DeleteIcon", null, (obj) => this.RemoveSelectedSourceObject(), (obj) => this.SelectedSourceObjectViewModel?.IsDeleted == false);
         // Enabled only when the selected entry is flagged deleted. A null selection falls back to
         // false.
         this.UndeleteCommand = new RelayCommand((obj) => this.SelectedSourceObjectViewModel.IsDeleted = false, (obj) => this.SelectedSourceObjectViewModel?.IsDeleted ?? false);

         if (this.SourceObjectsHaveDeletedState)
         {
            // The filter reads ShowDeletedSourceObjects each time it runs, so a change of that
            // flag or of IsDeleted shows up only after a Refresh. The same default view is used
            // for the index arithmetic in RemoveSelectedSourceObject.
            if (CollectionViewSource.GetDefaultView(this.SourceObjectViewModels) is CollectionView collectionView)
               collectionView.Filter = e => this.ShowDeletedSourceObjects || !((SourceObjectViewModel<T>)e).IsDeleted;
         }
      }

      /// <summary>
      /// Replaces every wrapper with a fresh one. The previous selection is kept only if the
      /// collection still contains it. Otherwise the first visible entry is selected. If no entry
      /// is visible, a new one is created, so the editor never ends up with nothing to edit.
      /// </summary>
      public override async Task Load()
      {
         var allSourceObjects = await this.GetList();

         this.SourceObjectViewModels.Clear();
         this.SourceObjectViewModels.AddRange(allSourceObjects.Select(sourceObject => new SourceObjectViewModel<T>(sourceObject)));

         if (this.SelectedSourceObjectViewModel == null || !this.SourceObjectViewModels.Contains(this.SelectedSourceObjectViewModel))
         {
            if (this.SourceObjectViewModels.Any(e => this.ShowDeletedSourceObjects || !e.IsDeleted))
               this.SelectedSourceObjectViewModel = this.SourceObjectViewModels.First(e => this.ShowDeletedSourceObjects || !e.IsDeleted);
            else
               this.Create();
         }
      }

      /// <summary>
      /// Returns all wrapped DTOs, including ones flagged deleted. The sequence is evaluated lazily
      /// against the live collection.
      /// </summary>
      public IEnumerable<T> GetDtos()
      {
         return this.SourceObjectViewModels.Select((vm) => vm.SourceObject);
      }
      protected abstract Task<IEnumerable<T>> GetList();
      protected abstract Task SaveList(IEnumerable<T> sourceObjects);

      /// <summary>
      /// The dialog closes with DialogResult true only after SaveList completes. Each fault shows
      /// an error dialog and returns, so the window stays open with the edits intact. The generic
      /// fault types are caught before the plain FaultException because they derive from it.
      /// </summary>
      protected override async void DefaultAction(object parameter)
      {
         try
         {
            // Flagged entries are left out of what is saved.
            var dtos = this.SourceObjectViewModels.Where(vm => !vm.IsDeleted).Select(vm => vm.SourceObject);
            await this.SaveList(dtos);
         }
         catch (FaultException<ValidationFault> ex)
         {
            this.ShowDialog(new TaskDialog
            {
               Caption = "Speichern fehlgeschlagen",
               Icon = TaskDialogStandardIcon.Error,
               InstructionText = this.errorInstructionText,
               Text = string.Join(Environment.NewLine, ex.Detail.Errors.Select(e => e.Message).Distinct())
            });
            return;
         }
         catch (FaultException<ObjectInUseFault> ex)
         {
            this.ShowDialog(new TaskDialog
            {
               Caption = "Speichern fehlgeschlagen",
               Icon = TaskDialogStandardIcon.Error,
               InstructionText = this.errorInstructionText,
               Text = ex.Detail.Message
            });
            return;
         }
         catch (FaultException ex)
         {
            this.ShowDialog(new TaskDialog
            {
               Caption = "Speichern fehlgeschlagen",
               Icon = TaskDialogStandardIcon.Error,
               InstructionText = "Speichern fehlgeschlagen",
               Text = this.errorInstructionText,
               DetailsExpandedText = ex.GetMostInnerException().Message
            });
            return;
         }

         // Reached only when no fault was thrown.
         this.DialogResult = true;
         this.CloseAction();
      }

      /// <summary>
      /// Defaults to true. Derived editors may override it to turn reordering off.
      /// </summary>
      public virtual bool CanReorderItems => true;

      public ICommand CreateCommand { get; }
      private void Create()
      {
         // The new entry is appended at the end and selected, which also builds its input
         // controls.
         var vm = new SourceObjectViewModel<T>(this.CreateSourceObject());
         this.SourceObjectViewModels.Add(vm);
         this.SelectedSourceObjectViewModel = vm;
      }

      public ICommand RemoveSelectedSourceObjectCommand { get; }
      /// <summary>
      /// Chooses the entry that takes the removed one's place. Example with visible A, B, C:
      /// selecting B gives min(1, 3-2) = 1, and after the refresh the view is A, C, so C is
      /// selected. Selecting C gives min(2, 1) = 1, which selects B. With one entry, min(0, -1) =
      /// -1. In the filter mode nothing is reselected. In the removal mode the selection becomes
      /// null and ControlItems empties. This expects a selected entry, which the command's
      /// can-execute check ensures.
      /// </summary>
      private void RemoveSelectedSourceObject()
      {
         if (this.SourceObjectsHaveDeletedState)
         {
            if (CollectionViewSource.GetDefaultView(this.SourceObjectViewModels) is CollectionView collectionView)
            {
               // The position is computed before flagging, because afterwards the filter hides the
               // entry. When deleted entries are shown, -1 keeps the flagged entry selected, since
               // it stays visible.
               int index = !this.ShowDeletedSourceObjects ? Math.Min(collectionView.IndexOf(this.SelectedSourceObjectViewModel), collectionView.Count - 2) : -1;

               this.SelectedSourceObjectViewModel.IsDeleted = true;

               // Re-runs the filter so the flagged entry leaves the view before GetItemAt reads
               // the shifted positions.
               collectionView.Refresh();

               if (index >= 0)
                  this.SelectedSourceObjectViewModel = (SourceObjectViewModel<T>)collectionView.GetItemAt(index);
            }
         }
         else
         {
            int index = Math.Min(this.SourceObjectViewModels.IndexOf(this.SelectedSourceObjectViewModel), this.SourceObjectViewModels.Count - 2);
            this.SourceObjectViewModels.Remove(this.SelectedSourceObjectViewModel);

            this.SelectedSourceObjectViewModel = index < 0 ? null : this.SourceObjectViewModels[index];
         }
      }

      public ICommand UndeleteCommand { get; }

      public bool ShowDeletedSourceObjects
      {
         get => this.showDeletedSourceObjects;
         set
         {
            // Same-value writes are ignored. The view is refreshed before the change is announced.
            if (this.showDeletedSourceObjects == value)
               return;

            this.showDeletedSourceObjects = value;
            this.OnShowDeletedSourceObjectsChanged();
            this.OnPropertyChanged();
         }
      }

      private void OnShowDeletedSourceObjectsChanged()
      {
         if (!this.SourceObjectsHaveDeletedState)
            return;

         if (!(CollectionViewSource.GetDefaultView(this.SourceObjectViewModels) is CollectionView collectionView))
            return;

         collectionView.Refresh();

         // After hiding deleted entries, an empty selection is filled with the first visible
         // entry.
         if (!this.ShowDeletedSourceObjects && this.SelectedSourceObjectViewModel == null && collectionView.Count > 0)
            this.SelectedSourceObjectViewModel = (SourceObjectViewModel<T>)collectionView.GetItemAt(0);
      }

      /// <summary>
      /// Wraps one DTO for the list. DisplayName mirrors the DTO's ToString and is recomputed on
      /// any PropertyChanged of the DTO.
      /// </summary>
      public class SourceObjectViewModel<TSourceObject> : ViewModel where TSourceObject : MinimalDto
      {
         private string displayName;

         public SourceObjectViewModel(TSourceObject sourceObject)
         {
            this.SourceObject = sourceObject;
            this.DisplayName = sourceObject.ToString();

            sourceObject.PropertyChanged += this.SourceObject_PropertyChanged;
         }

         void SourceObject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
         {
            this.DisplayName = this.SourceObject.ToString();
         }

         public TSourceObject SourceObject { get; }

         public string DisplayName
         {
            get => this.displayName;
            private set
            {
               // An ordinal comparison suppresses notifications when the text did not change.
               if (string.Equals(this.displayName, value, StringComparison.Ordinal))
                  return;

               this.displayName = value;
               this.OnPropertyChanged();
            }
         }

         public override string ToString()
         {
            return this.DisplayName;
         }

         public bool IsDeleted
         {
            // DTOs without IHasDeletedState always read as not deleted.
            get => this.SourceObject is IHasDeletedState deletable && deletable.IsDeleted;
            set
            {
               if (this.IsDeleted == value)
                  return;

               if (this.SourceObject is IHasDeletedState deletable)
                  deletable.IsDeleted = value;

               this.OnPropertyChanged();
            }
         }
      }

      public SourceObjectViewModel<T> SelectedSourceObjectViewModel
      {
         get => this.selectedSourceObjectViewModel;
         set
         {
            // Rebuilding controls is skipped when the same entry is selected again.
            if (object.Equals(this.selectedSourceObjectViewModel, value))
               return;

            this.selectedSourceObjectViewModel = value;
            this.OnPropertyChanged();

            if (this.selectedSourceObjectViewModel != null)
            {
               // The generator's grouped controls for the DTO are flattened into one array. A new
               // array is built on every selection change, so ControlItems always notifies.
               this.ControlItems = this.controlItemsGenerator.GetControls(this.selectedSourceObjectViewModel.SourceObject)
                  .SelectMany(g => g)
                  .ToArray();
               this.controlItemsGenerator.SetFirstInputControlItem(this.ControlItems);
            }
            else
               this.ControlItems = new ControlItem[0];
         }
      }

      public IEnumerable<ControlItem> ControlItems
      {
         get => this.controlItems;
         private set
         {
            if (object.Equals(this.controlItems, value))
               return;

            this.controlItems = value;
            this.OnPropertyChanged();
         }
      }

      /// <summary>
      /// Lets derived editors configure how a property of T is shown. The configuration is tied to
      /// this instance's generator, the one used by the selection setter.
      /// </summary>
      protected ControlItemPropertyConfiguration<T> HasProperty<TProperty>(System.Linq.Expressions.Expression<Func<T, TProperty>> memberExpression)
      {
         return ControlItemPropertyConfiguration<T>.ForProperty(this.controlItemsGenerator, memberExpression);
      }

      /// <summary>
      /// Derived editors may override this to pre-fill new entries. By default it uses T's
      /// parameterless constructor.
      /// </summary>
      protected virtual T CreateSourceObject()
      {
         return new T();
      }
   }

   /// <summary>
   /// Abstract class for view model types.
   /// 
   /// Used to make types available even if it is generic.
   /// </summary>
   internal abstract class MinimalListEditorViewModel : DialogViewModel
   {
      /// <summary>
      /// Lets callers load the editor without knowing T.
      /// </summary>
      public abstract Task Load();
   }
}
