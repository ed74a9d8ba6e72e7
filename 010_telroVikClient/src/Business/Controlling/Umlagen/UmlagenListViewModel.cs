using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    /// <summary>
    /// The allocations of one basis, the plan of the system year at first; each opens in the
    /// editor of its kind.
    /// </summary>
    [TreeMenuItem("Umlagen", "Finanzcontrolling", Order = 100, RequiredFunction = FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen)]
    [RequiredModule(LicenseModule.Controlling)]
    [CorrespondingView(typeof(UmlagenListView))]
    internal class UmlagenListViewModel : ListViewModel<UmlagePreviewDto>
    {
        private BasisDto basis;

        public UmlagenListViewModel()
        {
            SelectBasisCommand = new UICommand("_Basis wählen", _ => SelectBasis());
        }

        public BasisDto Basis
        {
            get => basis;
            private set
            {
                basis = value;
                OnPropertyChanged(nameof(Basis));
                OnPropertyChanged(nameof(Subtitle));
            }
        }

        public override string Subtitle => Basis?.ToString();

        public UICommand SelectBasisCommand { get; }

        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            if (Basis == null)
                Basis = new BasisDto(BasisDto.BasisType.Plan, (await Service.Instance.Client.GetSettingsAsync(cancellationToken)).SystemYear);
            return await Service.Instance.Client.GetUmlagenAsync(Basis, ShowDeletedItems, cancellationToken);
        }

        private void SelectBasis()
        {
            var selector = new UmlageBasisSelector(Basis);
            if (selector.ShowDialog(this) != true)
                return;
            Basis = selector.Basis;
            RefreshLists();
        }

        protected override async void OpenEditor()
        {
            if (SelectedItem != null)
                await SafeExecutor.ExecuteAsync(() => UmlageEditor.GetEditor(SelectedItem.Art, SelectedItem.Id).Open());
        }

        /// <summary>
        /// New allocations are of the one kind that has an editor.
        /// </summary>
        protected override async void OpenCreateEditor()
        {
            await SafeExecutor.ExecuteAsync(() => new VariableKStKStUmlageEditor(0) { Basis = Basis }.Open());
        }

        protected override void DeleteItem(int id)
        {
            Service.Instance.Client.DeleteUmlage(SourceDtos.First(u => u.Id == id));
        }
    }
}
