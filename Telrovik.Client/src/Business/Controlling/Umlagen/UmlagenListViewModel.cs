/*
 * List view model of cost allocations for one basis. On the first load GetListDto sets the basis
 * to the plan of the system year and then fetches the allocations. The commands switch the basis,
 * copy allocations from another basis and check the cost-centre distribution. Copying reads each
 * chosen allocation, resets its Id and saves it in the target basis. Server faults are collected
 * and reported in one dialog before the list reloads. Existing allocations open in the editor for
 * their kind, while new ones always use the variable cost-centre editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    /// <summary>
    /// The allocations of one basis, the plan of the system year at first; each opens in the
    /// editor of its kind.
    /// </summary>
    [TreeMenuItem("Umlagen", "Finanzcontrolling", Order = 100, RequiredFunction = FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen)]
    [RequiredModule(LicenseModule.Controlling)]
    [CorrespondingView(typeof(UmlagenListView))]
    internal class UmlagenListViewModel : ListViewModel<UmlagePreviewDto>
    {
        private BasisDto basis;

        public UmlagenListViewModel()
        {
            // The commands are created once. OnListDtoChanged makes the two conditional ones
            // re-check whether they can run.
            SelectBasisCommand = new UICommand("_Basis wählen", _ => SelectBasis());
            // Enabled only after a list has loaded, because the copy dialog takes the available
            // bases from it.
            CopyCommand = new UICommand("Umlagen _übernehmen", _ => CopyUmlagen(), _ => ListDto != null);
            // Opens the cost-centre check for the current basis through SafeExecutor, and needs a
            // basis to be set.
            CheckVerteilungCommand = new UICommand("Kostenstellenverteilung _prüfen", async _ =>
                await SafeExecutor.ExecuteAsync(() => new UmverteilteKostenstellenListViewModel(Basis).Open()), _ => Basis != null);
        }

        public BasisDto Basis
        {
            get => basis;
            // There is no equality check, so every assignment notifies both Basis and Subtitle.
            private set
            {
                basis = value;
                OnPropertyChanged(nameof(Basis));
                OnPropertyChanged(nameof(Subtitle));
            }
        }

        public override string Subtitle => Basis?.ToString();

        public UICommand SelectBasisCommand { get; }

        /// <summary>
        /// Copies Umlagen of another basis into this one (<see cref="UmlagenSelector"/>).
        /// </summary>
        public UICommand CopyCommand { get; }

        /// <summary>
        /// Lists the Kostenstellen of the basis whose bookings are not yet allocated.
        /// </summary>
        public UICommand CheckVerteilungCommand { get; }

        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            // Only the first load reads the settings. Later loads keep whatever basis was chosen
            // or already set.
            if (Basis == null)
                Basis = new BasisDto(BasisDto.BasisType.Plan, (await Service.Instance.Client.GetSettingsAsync(cancellationToken)).SystemYear);
            // Deleted allocations are included according to ShowDeletedItems.
            return await Service.Instance.Client.GetUmlagenAsync(Basis, ShowDeletedItems, cancellationToken);
        }

        private void SelectBasis()
        {
            var selector = new UmlageBasisSelector(Basis);
            // ShowDialog returns a nullable bool. Anything other than true leaves the basis and
            // the list unchanged.
            if (selector.ShowDialog(this) != true)
                return;
            Basis = selector.Basis;
            RefreshLists();
        }

        protected override void OnListDtoChanged()
        {
            base.OnListDtoChanged();
            // A basis may have been set during the load itself, so both commands re-evaluate their
            // conditions.
            CopyCommand.Requery();
            CheckVerteilungCommand.Requery();
        }

        private void CopyUmlagen()
        {
            // The cast expects the loaded list to be an UmlagePreviewListDto. A missing
            // AvailableBasis becomes an empty array rather than null.
            var selector = new UmlagenSelector(((UmlagePreviewListDto)ListDto).AvailableBasis ?? new BasisDto[0], Basis);
            if (selector.ShowDialog(this) != true)
                return;
            var fehler = new List<CopyUmlageException>();
            using (new WaitCursor())
            {
                // The selection is copied before the loop. A failing allocation does not stop the
                // remaining ones.
                foreach (UmlagePreviewDto umlage in selector.SelectedUmlages.ToArray())
                {
                    try
                    {
                        CopyUmlage(umlage, selector.TargetBasis);
                    }
                    catch (CopyUmlageException e)
                    {
                        fehler.Add(e);
                    }
                }
            }
            // Shown after the wait cursor has been disposed. The heading changes between one and
            // several failures: two failed copies give "2 Umlagen konnten nicht übernommen
            // werden", followed by one bullet line per allocation with its server message.
            if (fehler.Count > 0)
                ShowDialog(new TaskDialog
                {
                    Caption = "Umlagen übernehmen",
                    Icon = TaskDialogStandardIcon.Error,
                    InstructionText = fehler.Count == 1 ? "Eine Umlage konnte nicht übernommen werden" : $"{fehler.Count} Umlagen konnten nicht übernommen werden",
                    Text = string.Join(Environment.NewLine, fehler.Select(f => $"● {f.Umlage}: {f.FaultException.Message}"))
                });
            // Reloads even when every copy failed, so the list shows what did arrive.
            RefreshLists();
        }

        /// <summary>
        /// Saves a copy of the Umlage in the target basis; the server's refusal comes as
        /// <see cref="CopyUmlageException"/>.
        /// </summary>
        private static void CopyUmlage(UmlagePreviewDto umlage, BasisDto target)
        {
            try
            {
                // GetUmlage takes the preview entry, and its Dto is the full allocation that is
                // then changed.
                UmlageDto copy = Service.Instance.Client.GetUmlage(umlage).Dto;
                // Id 0 marks the copy as new, which is the same id the create editors use.
                copy.Id = 0;
                // The copy is moved to the target basis before it is saved; the source allocation
                // is not changed.
                copy.Basis = target;
                Service.Instance.Client.SaveUmlage(copy);
            }
            catch (FaultException e)
            {
                // Only FaultException is wrapped, together with the preview that failed. Any other
                // exception leaves CopyUmlagen and ends its loop.
                throw new CopyUmlageException(umlage, e);
            }
        }

        protected override async void OpenEditor()
        {
            // Does nothing without a selection. UmlageEditor.GetEditor picks the editor from the
            // item's Art and opens it with its Id.
            if (SelectedItem != null)
                await SafeExecutor.ExecuteAsync(() => UmlageEditor.GetEditor(SelectedItem.Art, SelectedItem.Id).Open());
        }

        /// <summary>
        /// New allocations are of the one kind that has an editor.
        /// </summary>
        protected override async void OpenCreateEditor()
        {
            // The basis currently shown is given to the new allocation through the editor's Basis
            // property.
            await SafeExecutor.ExecuteAsync(() => new VariableKStKStUmlageEditor(0) { Basis = Basis }.Open());
        }

        protected override void DeleteItem(int id)
        {
            // The DTO is looked up among the loaded source items. First throws if the id is not
            // among them.
            Service.Instance.Client.DeleteUmlage(SourceDtos.First(u => u.Id == id));
        }
    }
}
