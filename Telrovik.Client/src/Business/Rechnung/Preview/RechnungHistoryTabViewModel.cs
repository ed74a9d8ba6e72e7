/*
 * Shows the invoice's own history, newest first. Value changes and approval results come from the
 * shared base helper, and a deferral entry and a workflow-start entry are added when the invoice
 * has them. The list is built once and cached until Update clears it after the editor loads its
 * invoice again.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.Client.Business.Rechnung.Preview.History;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Rechnung.Preview
{
    /// <summary>
    /// Preview tab with the history of the invoice: changed values, approval results, deferral and
    /// the start of the workflow.
    /// </summary>
    [CorrespondingView(typeof(HistoryTab))]
    class RechnungHistoryTabViewModel : RechnungPreviewTabBaseViewModel
    {
        private IEnumerable<HistoryItemViewModel> items;

        public RechnungHistoryTabViewModel(RechnungEditorViewModel vm) : base(vm)
        {
        }

        public override string Header => "Verlauf der Rechnung";

        public override int ItemsCount => Items.Count();

        /// <summary>
        /// Built on first read and reused; ItemsCount reads it too, so both work on one list.
        /// </summary>
        public IEnumerable<HistoryItemViewModel> Items => items ??= CreateItems();

        private IEnumerable<HistoryItemViewModel> CreateItems()
        {
            var rechnung = vm.SourceObject;
            if (rechnung == null)
                return new HistoryItemViewModel[0];

            // ToList copies the already sorted array so the two extra entries can be appended
            // before sorting again.
            var result = CreateHistoryItems(rechnung.HistoryItems, rechnung.Prüfungsergebnisse, false).ToList();
            if (rechnung.RückstellungInfo != null)
            {
                result.Add(new RückstellungHistoryItemViewModel
                {
                    Person = rechnung.RückstellungInfo.Person,
                    Date = rechnung.RückstellungInfo.Datum,
                    Comment = rechnung.RückstellungInfo.Kommentar,
                    Until = rechnung.RückstellungInfo.Frist,
                });
            }

            if (rechnung.WorkflowStart.HasValue)
            {
                result.Add(new WorkflowStartHistoryItemViewModel(rechnung.WorkflowStart.Value));
            }

            // Sorting again places the deferral and workflow-start entries among the others by
            // their Date.
            return result.OrderByDescending(i => i.Date).ToArray();
        }

        protected override void Update()
        {
            // Dropping the cache makes the next read of Items build the list from the new
            // SourceObject.
            items = null;
            OnPropertyChanged(nameof(Items));
            OnPropertyChanged(nameof(ItemsCount));
        }
    }
}
