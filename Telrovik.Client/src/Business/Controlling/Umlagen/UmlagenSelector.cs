/*
 * Backs a dialog where the user picks a source basis and checks Umlagen previews from it, paired
 * with a target basis fixed at construction. Changing SelectedSourceBasis starts an async load
 * from the service. The load sorts the previews by Name, then Quelle, and wraps each in a
 * CheckedListItem in List. SelectedUmlages is derived from the checked items of List. A version
 * counter lets only the most recent load write List and IsLoading. Confirming sets DialogResult to
 * true and closes the dialog.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.ServiceClient;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Windows;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using System.Windows.Input;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    [CorrespondingView(typeof(UmlagenSelectorWindow))]
    class UmlagenSelector : DialogViewModel
    {
        public UmlagenSelector(IEnumerable<BasisDto> availableBasis, BasisDto basis)
        {
            AvailableBasis = availableBasis ?? throw new ArgumentNullException(nameof(availableBasis));
            // Going through the setter starts the first load when basis is non-null. A null basis
            // equals the initial null field, so no load runs.
            SelectedSourceBasis = basis;
            TargetBasis = basis;
            SelectAllCommand = new RelayCommand(OnSelectAll);
        }
        public ICommand SelectAllCommand { get; }
        public IEnumerable<BasisDto> AvailableBasis { get; }

        BasisDto selectedSourceBasis;
        public BasisDto SelectedSourceBasis
        {
            get => selectedSourceBasis;
            set
            {
                if (selectedSourceBasis == value)
                    return;
                selectedSourceBasis = value;
                OnPropertyChanged(nameof(SelectedSourceBasis));
                LoadUmlagen();
            }
        }
        /// <summary>
        /// Stays the constructor's basis even when the user later picks another source basis.
        /// </summary>
        public BasisDto TargetBasis { get; }


        IEnumerable<CheckedListItem> list;
        public IEnumerable<CheckedListItem> List
        {
            get => list;
            private set
            {
                if (Equals(list, value))
                    return;
                list = value;
                // SelectedUmlages is computed from List, so a new List must also refresh bindings
                // to it.
                OnPropertyChanged(nameof(SelectedUmlages));
                OnPropertyChanged(nameof(List));
            }
        }
        public IEnumerable<UmlagePreviewDto> SelectedUmlages => List
                                                                .Where(i => i.IsChecked)
                                                                .Select(i => i.Item)
                                                                .OfType<UmlagePreviewDto>();

        bool isLoading;
        public bool IsLoading
        {
            get => isLoading;
            private set
            {
                if (isLoading == value)
                    return;
                isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        int loadVersion;

        async void LoadUmlagen()
        {
            // Each load takes a new number. If the user picks A and then B, A's call gets 1 and
            // B's gets 2. When A's response arrives, loadVersion is 2, so A's result is dropped.
            var version = ++loadVersion;
            // Clears the old entries at once so items from the previous basis are not shown while
            // the new ones load.
            List = null;
            try
            {
                IsLoading = true;
                var keys = await Service.Instance.Client.GetUmlagenAsync(SelectedSourceBasis, false);
                if (version != loadVersion)
                    return;
                List = keys.List.OfType<UmlagePreviewDto>().OrderBy(u => u.Name).ThenBy(u => u.Quelle).Select(u => new CheckedListItem(u)).ToArray();
            }
            catch (Exception)
            {
                // A failed current load shows an empty list rather than leaving List null.
                if (version == loadVersion)
                    List = new CheckedListItem[0];
            }
            finally
            {
                // An older load finishing must not hide the indicator while a newer request is
                // still pending.
                if (version == loadVersion)
                    IsLoading = false;
            }
        }
        /// <summary>
        /// Only checks items and never unchecks. It runs over whatever List currently holds.
        /// </summary>
        void OnSelectAll(object parameter)
        {
            foreach (var item in List)
            {
                item.IsChecked = true;
            }
        }

        protected override void DefaultAction(object parameter)
        {
            DialogResult = true;
            CloseAction.Invoke();
        }
    }
}
