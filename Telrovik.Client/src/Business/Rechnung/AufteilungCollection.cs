using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// The Aufteilungen of the invoice being edited. Every change is written back to the invoice
    /// at once.
    /// </summary>
    internal class AufteilungCollection : ViewModel
    {
        private readonly RechnungEditorViewModel editor;
        private AufteilungDto selectedAufteilung;

        public AufteilungCollection(RechnungEditorViewModel editor)
        {
            this.editor = editor;
            Items = new ObservableCollection<AufteilungDto>(editor.SourceObject?.Aufteilungen ?? Enumerable.Empty<AufteilungDto>());
            Items.CollectionChanged += (_, _) => editor.OnAufteilungenChanged(Items.ToArray());
        }

        public ObservableCollection<AufteilungDto> Items { get; }

        public AufteilungDto SelectedAufteilung
        {
            get => selectedAufteilung;
            set
            {
                if (Equals(selectedAufteilung, value))
                    return;
                selectedAufteilung = value;
                OnPropertyChanged(nameof(SelectedAufteilung));
            }
        }

        /// <summary>
        /// Adds copies of Aufteilungen taken from other invoices. Each amount keeps its share of the
        /// total of its source invoice: 100 of 400 becomes 50 on an invoice of 200. Without a source
        /// total the amount is taken as it is.
        /// </summary>
        public void InsertAufteilungen(IEnumerable<AufteilungWithRechnungsbetrag> aufteilungen)
        {
            var betrag = editor.SourceObject.Betrag;
            foreach (var item in aufteilungen)
            {
                var aufteilung = item.Aufteilung.Copy();
                if (item.Rechnungsbetrag != 0)
                    aufteilung.Betrag = Math.Round(item.Aufteilung.Betrag / item.Rechnungsbetrag * betrag, 2);
                Items.Add(aufteilung);
            }
        }
    }
}
