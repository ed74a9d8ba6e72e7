/*
 * Drives a dialog that edits one entity. The constructor sets the title and records a
 * deleted-state note. Input controls are generated only when the dialog opens, and they are
 * disposed together with any disposable header content when it closes. The default action checks
 * for errors in a fixed order, control errors first and then the object's own validation, and it
 * closes the dialog only when the supplied onClose callback returns true. Annotations combine
 * notes that last for the whole dialog with notes that each change to an input value clears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Presentation.Editor
{
    /// <summary>
    ///     View-model for new / edit entity dialog.
    /// </summary>
    [CorrespondingView(typeof(EditorDialog))]
    internal class EditorDialogViewModel<T> : DialogViewModel where T : MinimalDto
    {
        private readonly ControlItemsGenerator controlItemsGenerator;
        private readonly Func<bool> onClose;

        private string title;

        /// <summary>
        /// The title is set only when the entity type has an EntityDisplayAttribute. An Id other
        /// than 0 counts as an existing entity and gets "&lt;Name&gt; bearbeiten"; Id 0 uses
        /// NewEntityText with its first letter capitalised.
        /// </summary>
        public EditorDialogViewModel(T sourceObject, ControlItemsGenerator controlItemsGenerator,
            Func<bool> onClose)
        {
            this.controlItemsGenerator = controlItemsGenerator;
            this.onClose = onClose;
            SourceObject = sourceObject;
            EntityDisplay = sourceObject.GetType().GetAttribute<EntityDisplayAttribute>();
            if (EntityDisplay != null)
                Title = SourceObject.Id != 0
                    ? EntityDisplay.Name + " bearbeiten"
                    : EntityDisplay.NewEntityText.FirstLetterToUpper();
            // A soft-deleted object, meaning one whose DeletedAt has a value, gets a permanent
            // note that stays in the list for the life of the dialog.
            if (sourceObject is INotDeletable deletable && deletable.DeletedAt.HasValue)
                AddGlobalAnnotation(new AnnotationDeleted(deletable));
        }

        /// <summary>
        /// Used by derived view-models: a missing generator is replaced by a new one, and the close
        /// callback always allows closing.
        /// </summary>
        protected EditorDialogViewModel(T sourceObject, ControlItemsGenerator controlItemsGenerator = null)
            : this(sourceObject, controlItemsGenerator ?? new ControlItemsGenerator(), () => true)
        {
        }

        /// <summary>
        /// Controls are built here rather than in the constructor, so derived constructors can
        /// configure properties through HasProperty before the generator runs.
        /// </summary>
        public override void OnOpened()
        {
            Controls = GenerateControls().ToArray();
            controlItemsGenerator.SetFirstInputControlItemOfGroups(Controls);
            // The notes of a failed save hold until a field is changed.
            foreach (var controlItem in Controls.SelectMany(g => g.Items))
                controlItem.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName == nameof(ControlItem.Value))
                        Annotations = null;
                };
        }

        /// <summary>
        /// Controls is still null if the dialog was never opened, hence the empty fallback.
        /// </summary>
        public override void OnClosed()
        {
            base.OnClosed();
            (HeaderContent as IDisposable)?.Dispose();
            foreach (var group in Controls ?? Enumerable.Empty<GroupItem>())
            foreach (var controlItem in group.Items)
                controlItem.Dispose();
        }

        public EntityDisplayAttribute EntityDisplay { get; }

        public string Title
        {
            get => title;
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal)) return;
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public T SourceObject { get; }

        private ViewModel headerContent;

        public ViewModel HeaderContent
        {
            get => headerContent;
            set
            {
                if (Equals(headerContent, value)) return;
                headerContent = value;
                OnPropertyChanged(nameof(HeaderContent));
            }
        }

        private IEnumerable<Annotation> annotations;

        private IEnumerable<Annotation> globalAnnotations = new Annotation[0];

        public IEnumerable<Annotation> Annotations
        {
            // Global notes always come first; with annotations set to null only they remain, for
            // example one deleted note plus two save notes gives three items with the deleted note
            // first.
            get => annotations == null ? globalAnnotations : globalAnnotations.Concat(annotations);
            set
            {
                if (Equals(annotations, value)) return;
                annotations = value;
                // HasErrors is derived from Annotations, so both notifications are raised.
                OnPropertyChanged(nameof(HasErrors));
                OnPropertyChanged(nameof(Annotations));
            }
        }

        /// <summary>
        /// Appends by building a new array, so additions stay in call order and an enumeration that
        /// is already running is not affected.
        /// </summary>
        public void AddGlobalAnnotation(Annotation annotation) =>
            globalAnnotations = globalAnnotations.Concat(new[] {annotation}).ToArray();

        private IEnumerable<GroupItem> controls;

        public IEnumerable<GroupItem> Controls
        {
            get => controls;
            private set
            {
                if (Equals(controls, value)) return;
                controls = value;
                OnPropertyChanged(nameof(Controls));
            }
        }

        /// <summary>
        /// All header controls form one group titled with the entity's display name, placed before
        /// the groups that GetControls returns; its last argument is true only for a new entity (Id
        /// 0).
        /// </summary>
        private IEnumerable<GroupItem> GenerateControls()
        {
            var groups = new List<GroupItem>();

            foreach (var group in controlItemsGenerator.GetHeaderControls(SourceObject)
                .GroupBy(c => EntityDisplay.Name)
                .Concat(controlItemsGenerator.GetControls(SourceObject, true, true, false, false,
                    SourceObject.Id == 0)))
            {
                groups.Add(new GroupItem
                {
                    Header = group.Key,
                    Items = group.ToList()
                });
                // Every item in every group gets the same size-group name.
                foreach (var controlItem in group)
                    controlItem.SharedSizeGroupName = "_CommonGroup_EditorDialogViewModel";
            }

            return groups;
        }

        /// <summary>
        /// Only AnnotationError entries count; info and blocked annotations do not block.
        /// </summary>
        public override bool HasErrors => Annotations?.Any(a => a is AnnotationError) ?? false;

        /// <summary>
        /// The errors query is lazy and is evaluated by Any and then again when the message text is
        /// built.
        /// </summary>
        protected override void DefaultAction(object parameter)
        {
            var errors = Controls
                .SelectMany(g => g.Items)
                .SelectMany(c => c.GetErrors(nameof(ControlItem.Value)).Cast<ValidationError>());

            void ShowErrors(IEnumerable<ValidationError> errorsForDialog)
            {
                ShowDialog(new TaskDialog
                {
                    Caption = "Speichern fehlgeschlagen",
                    Icon = TaskDialogStandardIcon.Error,
                    InstructionText = EntityDisplay.NameWithArticle.FirstLetterToUpper() + " kann nicht gespeichert werden",
                    Text = string.Join(Environment.NewLine,
                        errorsForDialog.Select(e => "● " + e.Message))
                });
            }

            if (errors.Any())
            {
                ShowErrors(errors);
                return;
            }

            // Object-level validation runs only after all controls are free of errors, and only
            // for objects that derive from Dto.
            if (SourceObject is Dto dto)
            {
                dto.Validate();
                if (dto.ValidationErrors.Any())
                {
                    ShowErrors(dto.ValidationErrors);
                    return;
                }
            }

            // A false return leaves the dialog open with DialogResult unchanged.
            if (onClose())
            {
                DialogResult = true;
                CloseAction();
            }
        }

        /// <summary>
        /// Starts a fluent configuration for one property of T on this dialog's generator.
        /// </summary>
        public ControlItemPropertyConfiguration<T> HasProperty<TProperty>(
            Expression<Func<T, TProperty>> memberExpression) =>
            ControlItemPropertyConfiguration<T>.ForProperty(controlItemsGenerator, memberExpression);
    }
}
