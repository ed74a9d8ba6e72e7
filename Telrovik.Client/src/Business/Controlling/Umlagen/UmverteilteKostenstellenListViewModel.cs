/*
 * Lists the cost centres whose amounts for one basis the service reports as not yet redistributed,
 * and derives header texts and flags from that list. The header properties are computed rather
 * than stored. After the base load completes, Load raises their change notifications so the view
 * re-reads them. An empty result means everything has been distributed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    [CorrespondingView(typeof(UmverteilteKostenstellenList))]
    class UmverteilteKostenstellenListViewModel : ListViewModel<KostenstellenSummeDto>
    {
        readonly BasisDto basis;

        public UmverteilteKostenstellenListViewModel(BasisDto basis)
        {
            this.basis = basis;
        }
        public override async Task Load()
        {
            await base.Load();
            // Without this the header would keep showing the loading text, because none of these
            // properties notify on their own.
            OnPropertyChanged(nameof(HeaderTitle), nameof(HeaderSum), nameof(IsVollständigVerteilt), nameof(ShowSuccess), nameof(ShowFailure));
        }
        public override string Title => "Prüfung Kostenstellenverteilung";
        public override string Subtitle => basis.ToString();
        public string HeaderSubtitle => basis.ToString();
        /// <summary>
        /// IsVollständigVerteilt is false only when SourceObjects exists and is non-empty. A null
        /// SourceObjects is not false, so it falls through to the all-distributed text.
        /// </summary>
        public string HeaderTitle => IsLoadingInitialList ? "Umverteilungen werden geprüft…"
                                            : IsVollständigVerteilt is false ? "Die Kostenstellen sind nicht vollständig umverteilt"
                                                        : "Alle Kostenstellen sind vollständig umverteilt";
        public string HeaderSumText => "nicht auf Kostenträger verteilt";
        /// <summary>
        /// Null until a ListDto exists. Otherwise it sums Summe over the rows, so rows of 100 and
        /// 50.5 give 150.5.
        /// </summary>
        public decimal? HeaderSum => ListDto is null ? default : SourceDtos?.Select(i => i.Summe).Sum();
        /// <summary>
        /// Null when SourceObjects is null, true for an empty list, false otherwise.
        /// </summary>
        public bool? IsVollständigVerteilt => SourceObjects?.Count == 0;
        public bool ShowSuccess => !IsLoadingInitialList && SourceObjects.Count == 0;
        public bool ShowFailure => !IsLoadingInitialList && SourceDtos.Any();
        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            return await Service.Instance.Client.GetNichtUmverteilteKostenstellenAsync(basis, cancellationToken);
        }
        /// <summary>
        /// Opening an entry shows the preview pane instead of a separate editor.
        /// </summary>
        protected override void OpenEditor()
        {
            IsPreviewVisible = true;
        }
    }
}
