/*
 * Document view that lists the capacity totals per cost centre for one basis and, for the selected
 * cost centre, the people covering it. Load reads the settings once to fill Bases and writes the
 * first basis into the field directly before it loads the sums. After that, changing Basis reloads
 * the sums and changing SelectedKostenstelle reloads People. Every load of the sums empties People
 * first, and later reloads run through SafeExecutor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    /// <summary>
    /// Die Kapazitäten je Kostenstelle einer Basis und die Mitarbeiter, die die gewählte
    /// Kostenstelle abdecken.
    /// </summary>
    [TreeMenuItem("Kapazitätsübersicht", "Kapazitäten", RequiredFunction = FunctionConstants.ControllingFunctions.Kapazitätscontrolling)]
    [RequiredModule(LicenseModule.Controlling)]
    [CorrespondingView(typeof(KapazitätenOverviewView))]
    internal class KapazitätenOverview : DocumentViewModel
    {
        /// <summary>
        /// Written directly in Load so that the initial choice does not start a second load through
        /// the Basis setter.
        /// </summary>
        private BasisDto basis;
        /// <summary>
        /// Starts as an empty sequence so that bindings have something to enumerate before the
        /// first load.
        /// </summary>
        private IEnumerable<KeyValuePair<BusinessBaseObjectListDto, decimal>> kostenstellen = Enumerable.Empty<KeyValuePair<BusinessBaseObjectListDto, decimal>>();
        /// <summary>
        /// KeyValuePair is a struct, so the nullable form is what expresses "no cost centre
        /// selected".
        /// </summary>
        private KeyValuePair<BusinessBaseObjectListDto, decimal>? selectedKostenstelle;

        public override string Title => "Kapazitäten";

        public override string Subtitle => Basis?.ToString();

        /// <summary>
        /// The bases the capacities are recorded for (system settings).
        /// </summary>
        public IEnumerable<BasisDto> Bases { get; private set; } = Enumerable.Empty<BasisDto>();

        public BasisDto Basis
        {
            get => basis;
            set
            {
                // The static Equals handles null, so choosing the basis already shown does not
                // reload.
                if (Equals(basis, value))
                    return;
                basis = value;
                OnPropertyChanged(nameof(Basis), nameof(Subtitle));
                // Refresh is async void, so the setter returns before the new sums have arrived.
                Refresh();
            }
        }

        /// <summary>
        /// Each Kostenstelle with the capacity booked on it.
        /// </summary>
        public IEnumerable<KeyValuePair<BusinessBaseObjectListDto, decimal>> Kostenstellen
        {
            get => kostenstellen;
            private set
            {
                kostenstellen = value;
                OnPropertyChanged(nameof(Kostenstellen));
            }
        }

        public KeyValuePair<BusinessBaseObjectListDto, decimal>? SelectedKostenstelle
        {
            get => selectedKostenstelle;
            set
            {
                // There is no equality check here, so selecting the same cost centre again reloads
                // its people.
                selectedKostenstelle = value;
                OnPropertyChanged(nameof(SelectedKostenstelle));
                // Also runs when the selection is set to null, which just empties People.
                LoadPeople();
            }
        }

        /// <summary>
        /// The people covering the selected Kostenstelle (CoverageListControl).
        /// </summary>
        public AbteilungPersonList People { get; } = new AbteilungPersonList();

        public override async Task Load()
        {
            var settings = await Service.Instance.Client.GetSettingsAsync();
            // Uses the configured bases when there are any. When they are null or empty, it falls
            // back to the plan of the system year. Bases therefore always has at least one entry,
            // and First cannot fail.
            Bases = settings.PersonalkapazitätenBases?.Any() == true ? settings.PersonalkapazitätenBases : new[] { new BasisDto(BasisDto.BasisType.Plan, settings.SystemYear) };
            basis = Bases.First();
            // All three names are raised together because the field was written without going
            // through the setter.
            OnPropertyChanged(nameof(Bases), nameof(Basis), nameof(Subtitle));
            // Awaited directly rather than through SafeExecutor, so a failure here reaches the
            // caller of Load.
            await LoadKostenstellen();
        }

        /// <summary>
        /// Async void so that the Basis setter can start it without waiting. The load itself runs
        /// inside SafeExecutor.ExecuteAsync.
        /// </summary>
        private async void Refresh()
        {
            await SafeExecutor.ExecuteAsync(LoadKostenstellen);
        }

        /// <summary>
        /// The capacity sums per Kostenstelle (GetKapazitätenSums).
        /// </summary>
        private async Task LoadKostenstellen()
        {
            // Cleared first because the people shown belong to a cost centre of the sums being
            // replaced.
            People.Clear();
            var sums = await Service.Instance.Client.GetKapazitätenSumsAsync(BusinessBaseControllingGroupType.Kostenstelle, Basis);
            // Each cost centre is paired with the sum of all values whose AGroupId equals its Id,
            // and the pairs are ordered by Nummer. Values of 1.5 and 0.5 give 2.0, and a cost
            // centre without values gets 0. ToArray fixes the pairs before they are published.
            Kostenstellen = sums.AGroupObjects
                .OrderBy(k => k.Nummer)
                .Select(k => new KeyValuePair<BusinessBaseObjectListDto, decimal>(k, sums.Values.Where(v => v.AGroupId == k.Id).Sum(v => v.Value)))
                .ToArray();
        }

        private async void LoadPeople()
        {
            // Emptied at once, so the previous people disappear while the new ones load.
            People.Clear();
            // The { } pattern matches only a non-null selection, so without one People stays
            // empty. The basis and the cost-centre id are sent to the service, and the result is
            // passed to People.UpdateList.
            if (SelectedKostenstelle is { } kostenstelle)
                await SafeExecutor.ExecuteAsync(async () => People.UpdateList(await Service.Instance.Client.GetPeopleWithZeiträumeAsync(Basis, kostenstelle.Key.Id)));
        }
    }
}
