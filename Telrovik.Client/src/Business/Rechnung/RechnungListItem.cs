/*
 * Wraps one invoice preview DTO as a list row. It exposes the invoice's main values, one row per
 * non-deleted Aufteilung, and commands to open the invoice in its editor or its document in the
 * archive. It also builds the workflow line of Prüfungen: the processed ones, followed either by
 * the current one or, once the current one has been passed, by the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Archive;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.List;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// Row of an invoice; its Aufteilungen are rows of their own.
    /// </summary>
    internal class RechnungListItem : ElementListItem, IListItemViewModel<RechnungPreviewDto>
    {
        /// <summary>
        /// Commands whose CanExecute is always false, with an empty action.
        /// </summary>
        public static ICommand OpenRechnungCommandDisabled { get; } = new RelayCommand(_ => { }, _ => false);
        public static ICommand OpenRechnungArchiveDocumentDisabled { get; } = new RelayCommand(_ => { }, _ => false);

        public RechnungListItem(RechnungPreviewDto dto)
        {
            Dto = dto;
            // Deleted Aufteilungen get no row; each row keeps a reference to this invoice row.
            Aufteilungen = (dto.Aufteilungen ?? Enumerable.Empty<AufteilungDto>())
                .Where(a => !a.IsDeleted)
                .Select(a => new AufteilungListItem(this, a))
                .ToArray();
            OpenRechnungCommand = new RelayCommand(_ => OpenRechnung());
            // Enabled only while the DTO carries archive data.
            OpenRechnungArchiveDocument = new RelayCommand(_ => ArchiveClient.OpenInArchive(Dto.ArchiveData), _ => Dto.ArchiveData != null);
        }

        public RechnungPreviewDto Dto { get; }

        public override int Id => Dto.Id;

        public PrüfungInfo Prüfung => Dto.Prüfung;

        public decimal? Betrag => Dto.Betrag;

        public string Buchungstext => Dto.Buchungstext;

        public DateTime ModifiedAt => Dto.ModifiedAt;

        public IEnumerable<AufteilungListItem> Aufteilungen { get; }

        public ICommand OpenRechnungCommand { get; }

        public ICommand OpenRechnungArchiveDocument { get; }

        private async void OpenRechnung()
        {
            using (new Presentation.WpfHelpers.WaitCursor())
            {
                // The wait cursor stays until the call through SafeExecutor has completed.
                await Common.SafeExecutor.ExecuteAsync(() => new RechnungEditorViewModel(Id).Open());
            }
        }

        /// <summary>
        /// Passed Prüfungen, then the current one.
        /// </summary>
        public IEnumerable<WorkflowPrüfungItem> CurrentWorkflowPrüfungItems
            => GetProcessedItems().Concat(Prüfung != null ? new[] { new WorkflowPrüfungItem(Prüfung, false, true) } : new WorkflowPrüfungItem[0]);

        /// <summary>
        /// The line after the current Prüfung has been passed: the next Prüfung becomes current; a
        /// null next Prüfung means the workflow ends.
        /// </summary>
        public IEnumerable<WorkflowPrüfungItem> CreateNextWorkflowPrüfungItems(PrüfungInfo nextPrüfung)
        {
            // Example: processed A and B with current B gives A and B as processed (true, false);
            // a next Prüfung C follows as current (false, true), and with a null next Prüfung the
            // line ends after B.
            var items = GetProcessedItems().ToList();
            if (Prüfung != null)
                items.Add(new WorkflowPrüfungItem(Prüfung, true, false));
            if (nextPrüfung != null)
                items.Add(new WorkflowPrüfungItem(nextPrüfung, false, true));
            return items;
        }

        /// <summary>
        /// The current Prüfung is left out of the processed ones so it never appears twice; a null
        /// ProcessedPrüfungen counts as empty.
        /// </summary>
        private IEnumerable<WorkflowPrüfungItem> GetProcessedItems()
            => (Dto.ProcessedPrüfungen ?? Enumerable.Empty<PrüfungInfo>())
                .Where(p => !Equals(p, Prüfung))
                .Select(p => new WorkflowPrüfungItem(p, true, false));
    }
}
