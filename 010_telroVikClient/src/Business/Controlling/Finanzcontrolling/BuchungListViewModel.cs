using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
    /// <summary>
    /// What a booking list shows: the bookings of one basis in a range of months, limited to the
    /// base objects of the overview's row, e.g. from the link
    /// telrovik:Buchungen?type=Plan&amp;year=2024&amp;fromMonth=1&amp;untilMonth=3&amp;planstandId=5.
    /// </summary>
    internal class BuchungListCriteria
    {
        public BasisDto.BasisType Type { get; set; }

        public int Year { get; set; }

        public int FromMonth { get; set; } = 1;

        public int UntilMonth { get; set; } = 12;

        public int? PlanstandId { get; set; }

        public KostenartListBaseDto Kostenart { get; set; }

        public KostenstelleListBaseDto Kostenstelle { get; set; }

        public KostenträgerListBaseDto Kostenträger { get; set; }

        public ProjektListBaseDto Projekt { get; set; }

        public DateTime ZeitraumVon => new DateTime(Year, FromMonth, 1);

        /// <summary>
        /// The first day of the last month: the server counts the whole of that month.
        /// </summary>
        public DateTime ZeitraumBis => new DateTime(Year, UntilMonth, 1);

        /// <summary>
        /// Reads a link of the overview's booking columns; null for any other link.
        /// </summary>
        public static BuchungListCriteria Parse(Uri uri)
        {
            const string prefix = "telrovik:" + SumColumnDefinition.Path + "?";
            if (uri == null || !uri.OriginalString.StartsWith(prefix, StringComparison.Ordinal))
                return null;
            var parameters = uri.OriginalString.Substring(prefix.Length).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0], p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : string.Empty);
            string Get(string name) => parameters.TryGetValue(name, out var value) && value.Length > 0 ? value : null;

            var criteria = new BuchungListCriteria
            {
                Type = (BasisDto.BasisType)Enum.Parse(typeof(BasisDto.BasisType), Get(UriParameterNames.Type)),
                Year = int.Parse(Get(UriParameterNames.Year))
            };
            if (Get(UriParameterNames.FromMonth) is string from)
                criteria.FromMonth = int.Parse(from);
            if (Get(UriParameterNames.UntilMonth) is string until)
                criteria.UntilMonth = int.Parse(until);
            if (Get(UriParameterNames.PlanstandId) is string planstandId)
                criteria.PlanstandId = int.Parse(planstandId);
            return criteria;
        }

        /// <summary>
        /// Limits the list to a group object of the overview (a Kostenstelle, Kostenträger or
        /// Projekt); other objects limit nothing.
        /// </summary>
        public void SetBaseObject(BusinessBaseObjectListDto baseObject)
        {
            switch (baseObject)
            {
                case KostenstelleListBaseDto kostenstelle:
                    Kostenstelle = kostenstelle;
                    break;
                case KostenträgerListBaseDto kostenträger:
                    Kostenträger = kostenträger;
                    break;
                case ProjektListBaseDto projekt:
                    Projekt = projekt;
                    break;
            }
        }

        public IEnumerable<BusinessBaseObjectListDto> BaseObjects => new BusinessBaseObjectListDto[] { Kostenart, Kostenstelle, Kostenträger, Projekt }.Where(o => o != null);
    }

    /// <summary>
    /// The bookings behind a value of the controlling overview; they are shown, not edited.
    /// </summary>
    [CorrespondingView(typeof(BuchungList))]
    internal abstract class BuchungListViewModel<T> : ListViewModel<T>, IBuchungListPrintViewModel
        where T : BuchungDto
    {
        protected BuchungListViewModel(BuchungListCriteria criteria)
        {
            Criteria = criteria;
        }

        public BuchungListCriteria Criteria { get; }

        public override string Title => $"{base.Title} {Criteria.Year}";

        public override string Subtitle => $"{Criteria.ZeitraumVon:MMMM} – {Criteria.ZeitraumBis:MMMM yyyy}";

        public string HeaderTitle => Title;

        public string HeaderSubtitle => Subtitle;

        /// <summary>
        /// The list holds only the bookings of the period, so its sum is the period's.
        /// </summary>
        public decimal? HeaderSum => ListDto == null ? (decimal?)null : SourceDtos.Sum(b => b.Betrag);

        public decimal? HeaderSumZeitraum => null;

        public string FilterBaseObjects => string.Join(", ", Criteria.BaseObjects);

        public IEnumerable<string> FilterTags => Enumerable.Empty<string>();

        public override bool CanCreate(object parameter) => false;

        protected override bool CanDelete(object parameter) => false;

        protected override void OpenEditor()
        {
            IsPreviewVisible = true;
        }
    }

    internal static class BuchungListViewModel
    {
        /// <summary>
        /// The list of the criteria's basis type.
        /// </summary>
        public static DocumentViewModel Create(BuchungListCriteria criteria)
        {
            switch (criteria.Type)
            {
                case BasisDto.BasisType.Ist:
                    return new IstbuchungList(criteria);
                case BasisDto.BasisType.Plan:
                    return new PlanbuchungList(criteria);
                case BasisDto.BasisType.Forecast:
                    return new ForecastbuchungList(criteria);
                default:
                    throw new ArgumentOutOfRangeException(nameof(criteria), criteria.Type, "Für diese Basis gibt es keine Buchungsliste.");
            }
        }
    }

    internal class IstbuchungList : BuchungListViewModel<IstbuchungDto>
    {
        public IstbuchungList(BuchungListCriteria criteria) : base(criteria)
        {
        }

        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            var c = Criteria;
            return await Service.Instance.Client.GetIstbuchungListAsync(c.Kostenart, c.Kostenstelle, c.Kostenträger, c.Projekt,
                c.ZeitraumVon, c.ZeitraumBis, null, null, null, null, cancellationToken);
        }
    }

    internal class PlanbuchungList : BuchungListViewModel<PlanbuchungDto>
    {
        public PlanbuchungList(BuchungListCriteria criteria) : base(criteria)
        {
        }

        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            var c = Criteria;
            return await Service.Instance.Client.GetPlanbuchungListAsync(c.Kostenart, c.Kostenstelle, c.Kostenträger, c.Projekt,
                c.ZeitraumVon, c.ZeitraumBis, c.PlanstandId, null, null, null, ShowDeletedItems, null, cancellationToken);
        }
    }

    internal class ForecastbuchungList : BuchungListViewModel<ForecastbuchungDto>
    {
        public ForecastbuchungList(BuchungListCriteria criteria) : base(criteria)
        {
        }

        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            var c = Criteria;
            return await Service.Instance.Client.GetForecastbuchungListAsync(c.Kostenart, c.Kostenstelle, c.Kostenträger, c.Projekt,
                c.ZeitraumVon, c.ZeitraumBis, c.PlanstandId, null, null, null, ShowDeletedItems, null, cancellationToken);
        }
    }
}
