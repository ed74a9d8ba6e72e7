/*
 * Lists the history of whichever Aufteilung is selected in the invoice editor's
 * AufteilungCollection, and rebuilds those rows on every read of Items. The tab listens on two
 * levels: the editor reports when its AufteilungCollection is replaced, and the current collection
 * reports when its selection changes. Both paths end in change notifications for Items and
 * ItemsCount.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Telrovik.Client.Business.Rechnung.Preview.History;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Rechnung.Preview
{
    /// <summary>
    /// Preview tab with the history of the Aufteilung selected in the invoice editor.
    /// </summary>
    [CorrespondingView(typeof(HistoryTab))]
    class AufteilungHistoryTabViewModel : RechnungPreviewTabBaseViewModel
    {
        /// <summary>
        /// The collection currently subscribed to; Update keeps it so it can unsubscribe before
        /// switching to the editor's new one.
        /// </summary>
        private AufteilungCollection aufteilungCollection;

        public AufteilungHistoryTabViewModel(RechnungEditorViewModel vm) : base(vm)
        {
            vm.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(RechnungEditorViewModel.AufteilungCollection))
                    Update();
            };
            // Initial subscription and notification; the base constructor only reacts to later
            // SourceObject changes.
            Update();
        }

        public override string Header => "Verlauf der Aufteilung";

        public override int ItemsCount => Items.Count();

        public IEnumerable<HistoryItemViewModel> Items
        {
            get
            {
                var aufteilung = aufteilungCollection?.SelectedAufteilung;
                // With no collection or no selection the tab shows an empty list; history rows
                // built here are marked as belonging to an Aufteilung.
                return aufteilung == null
                    ? new HistoryItemViewModel[0]
                    : CreateHistoryItems(aufteilung.HistoryItems, aufteilung.Prüfungsergebnisse, true);
            }
        }

        protected override void Update()
        {
            // Unsubscribing first keeps a replaced collection from still raising notifications
            // here.
            if (aufteilungCollection != null)
                aufteilungCollection.PropertyChanged -= OnAufteilungCollectionChanged;
            aufteilungCollection = vm.AufteilungCollection;
            if (aufteilungCollection != null)
                aufteilungCollection.PropertyChanged += OnAufteilungCollectionChanged;
            OnPropertyChanged(nameof(Items));
            OnPropertyChanged(nameof(ItemsCount));
        }

        private void OnAufteilungCollectionChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AufteilungCollection.SelectedAufteilung))
            {
                OnPropertyChanged(nameof(Items));
                OnPropertyChanged(nameof(ItemsCount));
            }
        }
    }
}
