using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Business.Rechnung.Preview;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// Editor for an invoice: header data, payment terms and Aufteilungen, with the history and the
    /// latest invoices of the same Kreditor in the preview.
    /// </summary>
    [HelpPage("Rechnungskopfdaten")]
    [CorrespondingView(typeof(RechnungEditor))]
    internal sealed class RechnungEditorViewModel : EditorViewModel<RechnungDto, RechnungEditorDto>
    {
        private AufteilungCollection aufteilungCollection;
        private RechnungPreviewTabControlViewModel previewTabControl;
        private bool isRechnungElementFocused = true;
        private bool isAuteilungElementFocused;

        public RechnungEditorViewModel(int id) : base(id)
        {
            HasProperty(r => r.Skontogrenzen).As<ZahlungsbedingungenControlItem>();
            HasProperty(r => r.Zahlungsfrist).Hidden();
            HasProperty(r => r.IsNetto).As<BruttoNettoControlItem>();
            HasProperty(r => r.Notiz).As<NotizControlItem>();
            HasProperty(r => r.Abteilung).WithItemsSource(() => EditorDto.Kostenstellen);
            HasProperty(r => r.Verantwortlicher).WithItemsSource(() => EditorDto.People);
            HasProperty(r => r.Aufteilungen).Hidden();
            HasProperty(r => r.Tags).WithItemsSource(() => EditorDto.RechnungTags.Select(t => new Telrovik.BusinessObjects.Business.TagDto { Name = t })).As<Presentation.Editor.ControlItems.TagsItem>();
            SetKreditorCommand = new RelayCommand(_ => SetKreditor(), _ => Id != 0 && !IsChanged);

            PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(SourceObject))
                {
                    AufteilungCollection = SourceObject == null ? null : new AufteilungCollection(this);
                }
            };
        }

        protected override Func<int, RechnungEditorDto> Get => Service.Instance.Client.GetRechnung;

        protected override int SaveInternal() => Service.Instance.Client.SaveRechnung(SourceObject);

        /// <summary>
        /// Invoices are not deleted but rejected; the editor reports this as a failed delete.
        /// </summary>
        protected override void Delete() => throw new System.ServiceModel.FaultException("Rechnungen können nicht gelöscht werden. Weisen Sie die Rechnung stattdessen ab.");

        /// <summary>
        /// Sets another Kreditor in the <see cref="KreditorSetter"/> and loads the invoice again;
        /// only for a saved invoice without unsaved changes, which the reload would discard.
        /// </summary>
        public System.Windows.Input.ICommand SetKreditorCommand { get; }

        private async void SetKreditor()
        {
            if (new KreditorSetter(SourceObject).ShowDialog(this) == true)
                await Common.SafeExecutor.ExecuteAsync(Load);
        }

        public AufteilungCollection AufteilungCollection
        {
            get => aufteilungCollection;
            private set
            {
                aufteilungCollection = value;
                OnPropertyChanged(nameof(AufteilungCollection));
            }
        }

        /// <summary>
        /// The preview tabs (history of the invoice and of the Aufteilung, latest invoices), made on
        /// first use.
        /// </summary>
        public RechnungPreviewTabControlViewModel PreviewTabControl => previewTabControl ??= new RechnungPreviewTabControlViewModel(this);

        public bool IsRechnungElementFocused
        {
            get => isRechnungElementFocused;
            set
            {
                if (isRechnungElementFocused == value)
                    return;
                isRechnungElementFocused = value;
                OnPropertyChanged(nameof(IsRechnungElementFocused));
            }
        }

        public bool IsAuteilungElementFocused
        {
            get => isAuteilungElementFocused;
            set
            {
                if (isAuteilungElementFocused == value)
                    return;
                isAuteilungElementFocused = value;
                OnPropertyChanged(nameof(IsAuteilungElementFocused));
            }
        }

        internal void OnAufteilungenChanged(IEnumerable<AufteilungDto> aufteilungen)
        {
            SourceObject.Aufteilungen = aufteilungen;
            IsChanged = true;
        }

        /// <summary>
        /// Takes over the header data of another invoice: booking text, department, person
        /// responsible, payment terms, brutto/netto and tags. Kreditor, number, date and amount stay.
        /// </summary>
        public void ApplyKopfdaten(RechnungPreviewDto rechnung)
        {
            SourceObject.Buchungstext = rechnung.Buchungstext;
            SourceObject.Abteilung = rechnung.Abteilung;
            SourceObject.Verantwortlicher = rechnung.Verantwortlicher;
            SourceObject.Zahlungsfrist = rechnung.Zahlungsfrist;
            SourceObject.Skontogrenzen = rechnung.Skontogrenzen?
                .Select(s => new SkontogrenzeDto { Tage = s.Tage, SkontoProzent = s.SkontoProzent })
                .ToArray();
            SourceObject.IsNetto = rechnung.IsNetto;
            SourceObject.Tags = rechnung.Tags?.ToArray();
            IsChanged = true;
        }

        public override void OnClosed()
        {
            previewTabControl?.Dispose();
            base.OnClosed();
        }
    }
}
