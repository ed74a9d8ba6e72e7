/*
 * Dialog view model that copies bookings from a plan or forecast list into the other basis. The
 * user picks either every booking in the list or the ids that were selected when the dialog
 * opened, using the two mirrored flags TransferAll and TransferSelected. DefaultAction runs
 * Buchungsaktionen.Transfer under a wait cursor. Only when that succeeds does it announce
 * BuchungDto changes and run the base default action.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Common;
using Telrovik.Client.Common.Changes;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
    /// <summary>
    /// Übernahme from a plan or forecast booking list into the other basis: all bookings of the
    /// list or the selected ones.
    /// </summary>
    [CorrespondingView(typeof(TransferWindow))]
    internal class Transfer : DialogViewModel
    {
        /// <summary>
        /// Supplies the bookings, the basis flag and the target of the transfer.
        /// </summary>
        private readonly ITransferableViewModel list;
        /// <summary>
        /// Copied into an array, so the count shown in SelectedText always matches the ids that are
        /// transferred, whatever the caller's sequence does later.
        /// </summary>
        private readonly int[] selectedIds;
        private bool transferAll;

        public Transfer(ITransferableViewModel list, IEnumerable<int> selectedIds)
        {
            this.list = list;
            this.selectedIds = selectedIds.ToArray();
            // With one booking or none selected the whole list is meant.
            transferAll = this.selectedIds.Length <= 1;
        }

        /// <summary>
        /// Names the opposite of the list's own basis: a forecast list transfers into the plan, and
        /// a plan list into the forecast.
        /// </summary>
        public string Title => $"Buchungen in {(list.IsForecast ? "den Plan" : "den Forecast")} übernehmen";

        /// <summary>
        /// Counts the bookings currently in the list each time the text is read.
        /// </summary>
        public string AllText => $"Alle {list.PlanungsbuchungListDto.List.Count()} Buchungen der Liste";

        public string SelectedText => $"Die {selectedIds.Length} ausgewählten Buchungen";

        public bool HasSelection => selectedIds.Length > 0;

        /// <summary>
        /// Setting this also raises TransferSelected, so bindings to either flag stay consistent.
        /// </summary>
        public bool TransferAll
        {
            get => transferAll;
            set
            {
                if (transferAll == value)
                    return;
                transferAll = value;
                OnPropertyChanged(nameof(TransferAll));
                OnPropertyChanged(nameof(TransferSelected));
            }
        }

        /// <summary>
        /// Has no state of its own: it reads and writes TransferAll in negated form.
        /// </summary>
        public bool TransferSelected
        {
            get => !TransferAll;
            set => TransferAll = !value;
        }

        protected override void DefaultAction(object parameter)
        {
            // With all bookings chosen, the ids are read from the list at the moment of the click,
            // not when the dialog opened.
            var ids = TransferAll ? list.PlanungsbuchungListDto.List.Select(b => b.Id) : selectedIds;
            bool done;
            using (new WaitCursor())
                done = SafeExecutor.Execute(() => Buchungsaktionen.Transfer(list, ids));
            // When SafeExecutor.Execute reports no success, the method returns early. No change
            // notification is sent and the base action is not run, so the dialog stays as it is.
            if (!done)
                return;
            // Sent with this dialog as sender and its type as the source, so BuchungDto listeners
            // can reload after a finished transfer.
            ChangeNotificationCenter<BuchungDto>.Instance.Notify(this, typeof(Transfer));
            base.DefaultAction(parameter);
        }
    }
}
