/*
 * A tool window view model listing the current person's tasks from the server. Open finds the list
 * already among the docking manager's tools, or adds itself, then shows it and reloads. The two
 * filter flags reload the list whenever they are set. OpenCommand opens the chosen item in a
 * TaskEditor by its id.
 */
namespace Telrovik.Client.ToolWindows.RequestList
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Telrovik.Client.Common;
    using Telrovik.Client.Common.Tasks;
    using Telrovik.Client.Presentation;
    using Telrovik.Client.ServiceClient;
    using Telrovik.Client.ToolWindows.TreeMenu;

    /// <summary>
    /// Tool window with the tasks of the current person (GetOwnTasks); a task opens in the
    /// <see cref="TaskEditor"/>. Opening it from the menu shows the window and loads the tasks
    /// again.
    /// </summary>
    [CorrespondingView(typeof(RequestListControl))]
    [TreeMenuItem("Meine Aufgaben", "Allgemein")]
    internal class RequestListViewModel : ToolViewModel, IOpenable
    {
        /// <summary>
        /// Starts empty so bindings see a list before the first load.
        /// </summary>
        private IEnumerable<TaskListItem> tasks = new TaskListItem[0];
        private bool showCreatedTasks;
        private bool showInactiveTasks;

        public RequestListViewModel()
        {
            // Enabled only for a TaskListItem parameter; the async lambda runs as async void, so
            // the command returns before the editor opens.
            this.OpenCommand = new RelayCommand(async item => await new TaskEditor(((TaskListItem)item).TaskDto.Id).Open(), item => item is TaskListItem);
        }

        public override string Title => "Meine Aufgaben";

        public IEnumerable<TaskListItem> Tasks
        {
            get => this.tasks;
            private set
            {
                this.tasks = value;
                this.OnPropertyChanged(nameof(this.Tasks));
            }
        }

        /// <summary>
        /// Also lists the tasks the person has created for others.
        /// </summary>
        public bool ShowCreatedTasks
        {
            get => this.showCreatedTasks;
            set
            {
                this.showCreatedTasks = value;
                this.OnPropertyChanged(nameof(this.ShowCreatedTasks));
                // There is no equality check, so every set reloads the list, even with the same
                // value; the same holds for ShowInactiveTasks.
                this.Refresh();
            }
        }

        /// <summary>
        /// Also lists finished, cancelled and obsolete tasks.
        /// </summary>
        public bool ShowInactiveTasks
        {
            get => this.showInactiveTasks;
            set
            {
                this.showInactiveTasks = value;
                this.OnPropertyChanged(nameof(this.ShowInactiveTasks));
                this.Refresh();
            }
        }

        public ICommand OpenCommand { get; }

        public async Task Open()
        {
            var tools = DockingManagerViewModel.Instance.Tools;
            // An existing instance wins: when one is already a tool, that one is shown and
            // reloaded and this instance stays unused.
            var tool = tools.OfType<RequestListViewModel>().FirstOrDefault();
            if (tool == null)
            {
                tools.Add(tool = this);
            }

            tool.IsVisible = true;
            // Unlike Refresh, errors from this load reach the caller of Open.
            await tool.Load();
        }

        private async Task Load()
        {
            this.Tasks = (await Service.Instance.Client.GetOwnTasksAsync(this.ShowCreatedTasks, this.ShowInactiveTasks))
                .Select(t => new TaskListItem(t))
                .ToArray();
        }

        private async void Refresh()
        {
            // Refresh is fire-and-forget: the setter returns before the load completes, and errors
            // go to SafeExecutor.ExecuteAsync rather than to the caller.
            await SafeExecutor.ExecuteAsync(this.Load);
        }
    }
}
