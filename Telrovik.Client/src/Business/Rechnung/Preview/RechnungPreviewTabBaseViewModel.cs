/*
 * Gives each invoice preview tab the editor view model and calls its Update whenever the editor's
 * SourceObject changes. It also offers a shared builder that turns history DTOs and approval
 * results into one list of history rows.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Business.Rechnung.Preview.History;
using Telrovik.Client.Presentation.List.Preview;

namespace Telrovik.Client.Business.Rechnung.Preview
{
    /// <summary>
    /// Base of the preview tabs of the invoice editor; they are updated whenever the editor loads
    /// its invoice again.
    /// </summary>
    internal abstract class RechnungPreviewTabBaseViewModel : PreviewTabViewModel
    {
        protected readonly RechnungEditorViewModel vm;

        protected RechnungPreviewTabBaseViewModel(RechnungEditorViewModel vm)
        {
            this.vm = vm;
            vm.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(RechnungEditorViewModel.SourceObject))
                    Update();
            };
        }

        /// <summary>
        /// Default count for tabs without their own list; the history tabs override it with the
        /// length of Items.
        /// </summary>
        public override int ItemsCount => 0;

        protected abstract void Update();

        /// <summary>
        /// The history entries of an invoice or an Aufteilung, newest first.
        /// </summary>
        protected static IEnumerable<HistoryItemViewModel> CreateHistoryItems(IEnumerable<HistoryItemDto> historyItems,
            IEnumerable<PrüfungsergebnisDto> prüfungsergebnisse, bool isAufteilung)
        {
            var items = new List<HistoryItemViewModel>();
            // A null history list counts as empty, as does a null list of results below.
            foreach (var historyItem in historyItems ?? Enumerable.Empty<HistoryItemDto>())
            {
                items.Add(new ValueChangedItemViewModel
                {
                    Person = historyItem.Person,
                    Date = historyItem.Date,
                    Property = (historyItem as ValueChangedItem)?.Property ?? historyItem.PropertyName,
                    NewValue = historyItem.NewValue,
                    OldValueText = HistoryPropertyValueTextProvider.GetPropertyValueText(historyItem.OldValue, null),
                    NewValueText = historyItem.NewValue,
                    IsAufteilung = isAufteilung,
                });
            }

            foreach (var ergebnis in prüfungsergebnisse ?? Enumerable.Empty<PrüfungsergebnisDto>())
            {
                items.Add(new PrüfungsergebnisItemViewModel(ergebnis));
            }

            // OrderByDescending is stable, so entries with equal dates keep their order: value
            // changes before approval results.
            return items.OrderByDescending(i => i.Date).ToArray();
        }
    }
}
