/*
 * Holds the preview pane's tabs and keeps their IsSelected flags matching SelectedTab. The info
 * tab is always built; the attached-files and tasks tabs are added only for a non-null attached
 * object with exactly one DTO that is a Dto. Setting SelectedTab updates every tab's flag before
 * raising change notification, and disposing disposes those tabs that implement IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Attachments;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Common.Tasks;
using Telrovik.Client.Presentation.Editor.ControlItems;

namespace Telrovik.Client.Presentation.List.Preview {
    internal class PreviewTabControlViewModel : ViewModel, IDisposable {
        private PreviewTabViewModel selectedTab;
        private bool disposedValue;

        public PreviewTabControlViewModel(
            IEnumerable<GroupItem>  groupItems,
            IHasAttachments         attachedObject,
            ICollection<MinimalDto> dtos) :
            this(GetTabs(groupItems, attachedObject, dtos)) { }

        private static IEnumerable<PreviewTabViewModel> GetTabs(
            IEnumerable<GroupItem>  groupItems,
            IHasAttachments         attachedObject,
            ICollection<MinimalDto> dtos) {
            yield return new InfoTabViewModel(groupItems);
            // dtos is read only when attachedObject is non-null, and Single is then sure to
            // succeed because Count is 1.
            if (attachedObject != null && dtos.Count == 1) {
                MinimalDto dto = dtos.Single();
                if (dto is Dto attachedObjectDto) {
                    yield return new AttachedFilesTabViewModel(attachedObject, attachedObjectDto.GetType());
                    yield return new TasksPreviewTab(attachedObject, attachedObjectDto);
                }
            }
        }

        public PreviewTabControlViewModel(IEnumerable<PreviewTabViewModel> tabs) {
            // ToArray runs the lazy GetTabs iterator once, so each tab view model is created a
            // single time and Tabs stays fixed.
            Tabs        = tabs.ToArray();
            // With no tabs SelectedTab stays null; through the first constructor the info tab is
            // always present, first and selected.
            SelectedTab = Tabs.FirstOrDefault();
        }

        public IEnumerable<PreviewTabViewModel> Tabs        { get; }

        public PreviewTabViewModel              SelectedTab {
            get => selectedTab;
            set {
                // Reselecting the current tab changes no flags and raises no notification.
                if (Equals(selectedTab, value)) {
                    return;
                }

                selectedTab = value;
                OnSelectedTabChanged();
                OnPropertyChanged();
            }
        }

        private void OnSelectedTabChanged() {
            foreach (PreviewTabViewModel tab in Tabs) {
                // A null selection clears every tab's flag.
                tab.IsSelected = tab == SelectedTab;
            }
        }

        public override bool HasErrors                                        => false;

        protected virtual void Dispose(bool disposing) {
            // disposedValue turns repeated Dispose calls into no-ops.
            if (!disposedValue) {
                if (disposing) {
                    foreach (IDisposable disposable in Tabs.OfType<IDisposable>()) {
                        disposable.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
