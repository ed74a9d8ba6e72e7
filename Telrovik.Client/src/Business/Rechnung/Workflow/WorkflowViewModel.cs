using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Telrovik.Client.Presentation;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    /// <summary>
    /// Shows the workflow of the Prüfungen in force: of the definitions the server returns, the
    /// one with the latest ValidAfter that has begun. A Prüfung opens the history of the persons
    /// permitted for it.
    /// </summary>
    [CorrespondingView(typeof(WorkflowControl))]
    [TreeMenuItem("Workflow", "Rechnungseingang", Order = 1, RequiredFunction = FunctionConstants.RechnungseingangFunctions.WorkflowBearbeiten)]
    [RequiredModule(LicenseModule.Rechnung)]
    internal class WorkflowViewModel : DocumentViewModel
    {
        private WorkflowContainer workflow;

        public WorkflowViewModel()
        {
            OpenPermissionHistoryCommand = new RelayCommand(p => DockingManagerViewModel.Instance.OpenExistingDocument(((PrüfungViewModel)p).PermissionHistory), p => p is PrüfungViewModel);
        }

        public ICommand OpenPermissionHistoryCommand { get; }

        public override string Title => "Workflow";

        /// <summary>
        /// The workflow laid out on the control's canvas; null while there is none with Prüfungen.
        /// </summary>
        public WorkflowContainer Workflow
        {
            get => workflow;
            private set
            {
                workflow = value;
                OnPropertyChanged(nameof(Workflow));
            }
        }

        public override async Task Load()
        {
            var current = (await Service.Instance.Client.GetWorkflowDefinitionsAsync(null))
                .Where(w => w.ValidAfter <= DateTime.Now)
                .OrderByDescending(w => w.ValidAfter)
                .FirstOrDefault();
            Workflow = current?.Prüfungen?.Any() == true ? new WorkflowContainer(current) : null;
        }

        public override bool Equals(DocumentViewModel other) => other is WorkflowViewModel;
    }
}
