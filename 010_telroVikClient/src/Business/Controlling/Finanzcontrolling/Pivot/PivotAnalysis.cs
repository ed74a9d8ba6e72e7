using System.Collections.ObjectModel;
using Telrovik.BusinessObjects.Business;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Pivot
{
    /// <summary>
    /// Pivot-Auswertung der Controllingwerte, eingeschränkt auf die gewählten Tags.
    /// </summary>
    internal class PivotAnalysis : DocumentViewModel
    {
        public override string Title => "Pivot-Auswertung";

        /// <summary>
        /// The tags the values are filtered by; they are printed below the title.
        /// </summary>
        public ObservableCollection<TagDto> SelectedTags { get; } = new ObservableCollection<TagDto>();
    }
}
