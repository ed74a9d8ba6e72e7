/*
 * Holds the invoice editor's three preview tabs and selects one from the editor state. A new
 * invoice always shows the latest-invoices tab. Otherwise, focus on an Aufteilung element selects
 * the Aufteilung history, and any other focus selects the invoice history. The choice is made
 * again when the editor switches between its two focus properties.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Telrovik.Client.Presentation.List.Preview;

namespace Telrovik.Client.Business.Rechnung.Preview
{
    class RechnungPreviewTabControlViewModel : PreviewTabControlViewModel
    {
        /// <summary>
        /// Only the property name is stored. A notification is acted on only when its name differs
        /// from the last one, so repeated notifications of the same focus property are ignored,
        /// including the first IsRechnungElementFocused notification.
        /// </summary>
        private String LastPropertyName = nameof(RechnungEditorViewModel.IsRechnungElementFocused);
        public RechnungPreviewTabControlViewModel(RechnungEditorViewModel vm) :
            base(new PreviewTabViewModel[]
            {
                new RechnungHistoryTabViewModel(vm),
                new AufteilungHistoryTabViewModel(vm),
                new LatestRechnungenTabViewModel(vm)
            })
        {
            SetSelectedTab(vm);
            vm.PropertyChanged += OnViewModelPropertyChanged;
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast assumes the sender is the editor view model subscribed in the constructor.
            RechnungEditorViewModel RechVm = (RechnungEditorViewModel)sender;
            if (LastPropertyName != e.PropertyName)
            {
                if (e.PropertyName == nameof(RechnungEditorViewModel.IsAuteilungElementFocused) ||
                    e.PropertyName == nameof(RechnungEditorViewModel.IsRechnungElementFocused))
                {
                    LastPropertyName = e.PropertyName;
                    SetSelectedTab(RechVm);
                }
            }
        }

        private void SetSelectedTab(RechnungEditorViewModel viewModel)
        {
            // Single needs exactly one tab of each type, and the constructor creates exactly one
            // of each.
            if (viewModel.SourceObject.IsNew)
            {
                SelectedTab = Tabs.Single(t => t is LatestRechnungenTabViewModel);
                return;
            }

            if (viewModel.IsAuteilungElementFocused)
            {
                SelectedTab = Tabs.Single(t => t is AufteilungHistoryTabViewModel);
            }
            else
            {
                SelectedTab = Tabs.Single(t => t is RechnungHistoryTabViewModel);
            }
        }
    }
}
