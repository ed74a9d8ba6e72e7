using System.Collections;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// The invoices, each row followed by the rows of its Aufteilungen. The selected invoice opens
    /// in its editor or is audited in the Prüfung dialog; the list can be limited to one Kreditor.
    /// </summary>
    [CorrespondingView(typeof(RechnungListControl))]
    [TreeMenuItem("Rechnungen", "Rechnungseingang", Order = 0, RequiredFunction = FunctionConstants.Rechnungseingang)]
    [RequiredModule(LicenseModule.Rechnung)]
    internal class RechnungListViewModel : ListViewModel<RechnungPreviewDto>
    {
        private KreditorItem kreditor;
        private CollectionFailedAnnotation importErrorAnnotation;

        public RechnungListViewModel()
        {
            PrüfenCommand = new RelayCommand(_ => Prüfen(), _ => CanPrüfen());
            KreditorFilterCommand = new RelayCommand(_ => SetKreditorFilter());
        }

        public ICommand PrüfenCommand { get; }

        /// <summary>
        /// Limits the list to a Kreditor chosen in the <see cref="SimpleKreditorSetter"/>; with a
        /// Kreditor set, it shows all invoices again.
        /// </summary>
        public ICommand KreditorFilterCommand { get; }

        /// <summary>
        /// The warning of the server's last failed import of new invoices, which only persons who
        /// may start invoices are sent; null while imports succeed.
        /// </summary>
        public CollectionFailedAnnotation ImportErrorAnnotation
        {
            get => importErrorAnnotation;
            private set
            {
                importErrorAnnotation = value;
                OnPropertyChanged(nameof(ImportErrorAnnotation));
            }
        }

        protected override void OnListDtoChanged()
        {
            base.OnListDtoChanged();
            ImportErrorAnnotation = (ListDto as RechnungListDto)?.ImportError is { } error ? new CollectionFailedAnnotation(error) : null;
        }

        public override string SearchCriteriaText => kreditor == null ? base.SearchCriteriaText : "Kreditor: " + kreditor;

        private RechnungListItem SelectedRechnung => SelectedObject as RechnungListItem ?? (SelectedObject as AufteilungListItem)?.RechnungListItem;

        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken) =>
            await Service.Instance.Client.GetRechnungenAsync(new RechnungListQuery { KreditorNumber = kreditor?.IdentNr }, cancellationToken: cancellationToken);

        protected override IEnumerable CreateSourceObjects() =>
            SourceDtos.Select(d => new RechnungListItem(d)).SelectMany(r => new ElementListItem[] { r }.Concat(r.Aufteilungen)).ToArray();

        protected override void OpenEditor() => SelectedRechnung?.OpenRechnungCommand.Execute(null);

        /// <summary>
        /// An Aufteilung row is audited alone; an invoice row in an Aufteilungsprüfung audits all
        /// its Aufteilungen at once.
        /// </summary>
        private bool CanPrüfen() => SelectedObject switch
        {
            AufteilungListItem a => a.CanAufteilungPrüfen,
            RechnungListItem r => r.Prüfung?.Type == PrüfungType.Aufteilung ? r.Aufteilungen.Any(a => a.CanAufteilungPrüfen) : r.Dto.CanAudit,
            _ => false
        };

        private void Prüfen()
        {
            var aufteilung = SelectedObject as AufteilungListItem;
            var rechnung = SelectedRechnung;
            bool allAufteilungen = aufteilung == null && rechnung.Prüfung.Type == PrüfungType.Aufteilung;
            var dialog = allAufteilungen ? new PrüfungDialogViewModel(rechnung, true) : new PrüfungDialogViewModel(rechnung, aufteilung);
            if (dialog.ShowDialog(this) != true)
                return;
            using (new WaitCursor())
            {
                SafeExecutor.Execute(() => PrüfungRecorder.Record(rechnung.Dto, aufteilung?.Id, allAufteilungen, dialog.PrüfungResult, dialog.Comment,
                    Service.Instance.Client.CreatePrüfungsergebnis, id => Service.Instance.Client.GetRechnung(id).Dto.ModifiedAt));
            }
            RefreshLists();
        }

        private void SetKreditorFilter()
        {
            if (kreditor != null)
            {
                kreditor = null;
            }
            else
            {
                var setter = new SimpleKreditorSetter();
                if (setter.ShowDialog(this) != true)
                    return;
                kreditor = setter.SelectedKreditor;
            }
            OnPropertyChanged(nameof(SearchCriteriaText));
            RefreshLists();
        }
    }
}
