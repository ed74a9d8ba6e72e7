using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// One step in the workflow line of an invoice: a Prüfung already passed, the current one, or a
    /// step still to come (without a Prüfung when only their number is known).
    /// </summary>
    internal class WorkflowPrüfungItem : ViewModel
    {
        private bool isCurrent;

        public WorkflowPrüfungItem(PrüfungInfo prüfung, bool isProcessed, bool isCurrent)
        {
            Prüfung = prüfung;
            IsProcessed = isProcessed;
            this.isCurrent = isCurrent;
        }

        public PrüfungInfo Prüfung { get; }

        public string Name => Prüfung?.Name;

        public bool IsProcessed { get; }

        public bool IsCurrent
        {
            get => isCurrent;
            set
            {
                if (isCurrent == value)
                    return;
                isCurrent = value;
                OnPropertyChanged(nameof(IsCurrent));
            }
        }

        public override string ToString() => Name ?? "…";
    }
}
