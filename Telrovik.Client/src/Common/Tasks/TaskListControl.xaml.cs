/*
 * Backs the task list view and wraps each task DTO with its attached object into display-ready
 * properties. Most values are computed once, in the constructor.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Presentation.ObjectActions;

namespace Telrovik.Client.Common.Tasks
{
    /// <summary>
    /// Interaction logic for TaskListControl.xaml
    /// </summary>
    public partial class TaskListControl : UserControl
    {
        public TaskListControl()
        {
            InitializeComponent();
        }
    }

    public class TaskListItem
    {
        /// <summary>
        /// The constructor dereferences Task, Verantwortlicher and Object without checks, so each
        /// must be set; later changes to the DTO are not reflected.
        /// </summary>
        public TaskListItem(TaskListItemDto taskListItemDto)
        {
            TaskDto = taskListItemDto.Task;
            Beschreibung = taskListItemDto.Task.Beschreibung;
            Verantwortlicher = taskListItemDto.Task.Verantwortlicher.ToString();
            Fälligkeitsdatum = taskListItemDto.Task.Fälligkeitsdatum;
            AttachedObject = taskListItemDto.Object;
            AttachedObjectDisplayName = AttachedObject.ToString();
            // The label comes from the EntityDisplayAttribute on the attached object's runtime
            // type.
            AttachedObjectEntityDisplayName = AttachedObject.GetType().GetAttribute<EntityDisplayAttribute>().Name;
            CanRevealAttachedObject = ObjectActionProvider.CanReveal(AttachedObject.GetType());
        }

        public TaskDto TaskDto { get; }

        public string Beschreibung { get; }
        public string Verantwortlicher { get; }
        /// <summary>
        /// Evaluated on each read, so the responsible person is shown only when it is someone other
        /// than the current user.
        /// </summary>
        public bool ShowVerantwortlichen => TaskDto.Verantwortlicher.Id != GlobalResources.CurrentPerson.Id;
        public DateTime? Fälligkeitsdatum { get; }
        public Dto AttachedObject { get; }
        public string AttachedObjectEntityDisplayName { get; }
        public string AttachedObjectDisplayName { get; }
        public bool CanRevealAttachedObject { get; }
    }
}
