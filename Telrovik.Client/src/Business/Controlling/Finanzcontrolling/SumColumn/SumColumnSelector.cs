/*
 * Backs a dialog for defining a sum column. It shows a placeholder plan-state list at once,
 * fetches the real list in the background and then rebuilds the choices for the selected basis.
 * Changing the basis filters that list again. The chosen plan state, or none, is written back to
 * the column definition. The second constructor first runs the first one, then restores header,
 * basis and month period from an existing column.
 */
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.SumColumn
{
    [CorrespondingView(typeof(SumColumnSelectorWindow))]
    [HelpPage("Buchungsspalte")]
    class SumColumnSelector : MonthColumnSelector<SumColumnDefinition>
    {
        /// <summary>
        /// Unfiltered result of the service call; it is null until the fetch finishes.
        /// </summary>
        private IEnumerable<PlanstandDto> availablePlanstände;
        private bool isLoadingAvailablePlanstände;

        public SumColumnSelector(int systemYear, bool editMode = false, SumColumnDefinition columnDefinition = null) : base(systemYear, editMode)
        {
            // Only the service call runs on a pool thread; the PlanstandItems and SelectedPlanstandItem
            // setters run on the calling thread, after the constructors have finished.
            // Set before the placeholder list is built so that a basis change during loading
            // leaves the placeholders alone instead of filtering a list that isn't there yet.
            isLoadingAvailablePlanstände = true;
            // Putting the column's current plan state first keeps it shown and selected while the
            // real list loads.
            PlanstandItems = new List<PlanstandItem>
            {
                new PlanstandItem(columnDefinition?.Planstand),
                new PlanstandItem("Die Liste wird geladen...", 0)
            };
            SelectedPlanstandItem = PlanstandItems.First();

            Task.Run(() => Service.Instance.Client.GetPlanstandList().Objects).ContinueWith(task =>
            {
                availablePlanstände = task.Result;
                isLoadingAvailablePlanstände = false;
                UpdatePlanstandItems();

                if (columnDefinition != null)
                {
                    // The match relies on PlanstandDto's Equals; when nothing matches, the
                    // "(Kein)" entry chosen by UpdatePlanstandItems stays selected.
                    var selectedPlanstandItem = PlanstandItems.FirstOrDefault(p => Equals(p.Planstand, columnDefinition.Planstand));
                    if (selectedPlanstandItem != null)
                    {
                        SelectedPlanstandItem = selectedPlanstandItem;
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            UpdateHeader();
            IsEntireYear = true;
        }

        public SumColumnSelector(int systemjahr, SumColumnDefinition columnDefinition) : this(systemjahr, true, columnDefinition)
        {
            Header = columnDefinition.Header;
            // The header counts as custom only when the stored header differs from the one
            // generated from the current settings.
            isCustomHeader = columnDefinition.Header != GetDefaultHeader();

            // The basis year is stored relative to the system year, so an offset of -1 selects the
            // year before it.
            SelectedBasis = new BasisDto(columnDefinition.BasisType, systemYear + columnDefinition.SystemYearOffset);

            LoadMonthPeriod(columnDefinition.MonthPeriod);
        }

        /// <summary>
        /// During loading, the flag makes UpdatePlanstandItems do nothing, so a basis change leaves
        /// the placeholders in place.
        /// </summary>
        protected override void OnSelectedBasisChanged()
        {
            base.OnSelectedBasisChanged();
            UpdatePlanstandItems();
        }

        /// <summary>
        /// A budget-phase basis offers no plan states, so its list holds only the "(Kein)" entry.
        /// </summary>
        public bool CanSelectPlanstand => SelectedBasis.Type != BasisDto.BasisType.BudgetPhase;

        private IEnumerable<PlanstandItem> planstandItems;

        [UsedImplicitly]
        public IEnumerable<PlanstandItem> PlanstandItems
        {
            get => planstandItems;
            set
            {
                if (Equals(planstandItems, value)) return;
                planstandItems = value;
                // AdditionalHeaderData is computed from this list, so it is reported as changed as
                // well.
                OnPropertyChanged(nameof(AdditionalHeaderData));
                OnPropertyChanged(nameof(PlanstandItems));
            }
        }

        private PlanstandItem selectedPlanstandItem;

        [UsedImplicitly]
        public PlanstandItem SelectedPlanstandItem
        {
            get => selectedPlanstandItem;
            set
            {
                if (Equals(selectedPlanstandItem, value)) return;
                selectedPlanstandItem = value;
                OnPropertyChanged(nameof(SelectedPlanstandItem));
                UpdateHeader();
                UpdateFormattedHeader();
            }
        }

        public override void ApplyColumnDefinition(SumColumnDefinition columnDefinition)
        {
            base.ApplyColumnDefinition(columnDefinition);
            // Stores null both for the "(Kein)" entry and when nothing is selected.
            columnDefinition.Planstand = SelectedPlanstandItem?.Planstand;
        }

        private void UpdatePlanstandItems()
        {
            if (!isLoadingAvailablePlanstände && availablePlanstände != null)
            {
                // Clearing the selection first keeps it from pointing at an item of the old list.
                // First() cannot fail because the rebuilt list always starts with the "(Kein)"
                // entry.
                SelectedPlanstandItem = null;
                PlanstandItems = GetPlanstandItemsForSelectedBasisType().ToArray();
                SelectedPlanstandItem = PlanstandItems.First();
            }
        }

        private IEnumerable<PlanstandItem> GetPlanstandItemsForSelectedBasisType()
        {
            // A null plan state is shown as "(Kein)" and means no plan-state restriction.
            var items = new List<PlanstandItem> { new PlanstandItem(null) };

            if (SelectedBasis.Type != BasisDto.BasisType.BudgetPhase)
            {
                // Plan states without a basis fit every basis; the others fit only when both type
                // and year match. They are listed newest first.
                items.AddRange(availablePlanstände
                    .Where(p => p.Basis == null || (p.Basis.Type == SelectedBasis.Type && p.Basis.Year == SelectedBasis.Year))
                    .OrderByDescending(p => p.Datum)
                    .Select(p => new PlanstandItem(p)));
            }

            return items;
        }

        /// <summary>
        /// A new dictionary is built on each read. It excludes "(Kein)" and the loading message,
        /// whose Planstand is null, and LastImportDate is the time of the read.
        /// </summary>
        protected override IDictionary<string, object> AdditionalHeaderData => new Dictionary<string, object>
        {
            ["Planstände"] = PlanstandItems?.Where(p => p.Planstand != null).Select(p => p.Planstand).ToArray(),
            ["LastImportDate"] = DateTime.Now
        };

        [UsedImplicitly]
        public class PlanstandItem
        {
            /// <summary>
            /// Set only by the message constructor; ToString shows it in place of any plan-state
            /// text.
            /// </summary>
            private readonly string message;

            public PlanstandItem(PlanstandDto planstandDto)
            {
                Planstand = planstandDto;
            }

            /// <summary>
            /// The unused int keeps this overload apart from the PlanstandDto one, so new
            /// PlanstandItem(null) is not ambiguous.
            /// </summary>
            public PlanstandItem(string message, int dummy)
            {
                this.message = message;
            }

            public PlanstandDto Planstand { get; }

            /// <summary>
            /// A plan state with an empty name shows only its short date; one with a name shows the
            /// date, a dash and the name.
            /// </summary>
            public override string ToString() => !string.IsNullOrWhiteSpace(message) ? message :
                Planstand == null ? "(Kein)" :
                string.IsNullOrEmpty(Planstand.Name) ? $"{Planstand.Datum:d}" : $"{Planstand.Datum:d} – {Planstand.Name}";
        }
    }
}
