// Client tests (Telrovik.Client): the comparison in the header of a booking list (its basis's
// sums and bookings are those of the list's criteria for that basis). BuchungListCriteria has no
// WPF type, so this runs under Mono too.
using System;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.Client.Business.Controlling.Finanzcontrolling;
using Xunit;
using static Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto;

namespace Telrovik.Tests.Client
{
    public class BuchungListComparisonTests
    {
        [Fact]
        public void ComparisonBasisTakesTheListsObjectsAndMonthsButNotItsPlanstand()
        {
            // A plan list of a Planstand, February to March, as a value of the overview opens it.
            var criteria = BuchungListCriteria.Parse(new Uri("telrovik:Buchungen?type=Plan&year=2024&fromMonth=2&untilMonth=3&planstandId=5"));
            criteria.Kostenart = new KostenartListDto { Id = 4000 };
            criteria.SetBaseObject(KostenträgerListBaseDto.Empty);

            // The other bases of the year, then the plan of the year before; the first is the default.
            Assert.Equal(new[] { new BasisDto(BasisType.Ist, 2024), new BasisDto(BasisType.Forecast, 2024), new BasisDto(BasisType.Plan, 2023) },
                criteria.ComparisonBases);

            var ist = criteria.ForBasis(new BasisDto(BasisType.Ist, 2024), criteria.FromMonth, criteria.UntilMonth);
            Assert.Equal((BasisType.Ist, new DateTime(2024, 2, 1), new DateTime(2024, 3, 1), (int?)null), (ist.Type, ist.ZeitraumVon, ist.ZeitraumBis, ist.PlanstandId));
            Assert.Same(criteria.Kostenart, ist.Kostenart);
            Assert.Same(KostenträgerListBaseDto.Empty, ist.Kostenträger);
            Assert.Null(criteria.ForBasis(new BasisDto(BasisType.Plan, 2023), 1, 12).PlanstandId);

            // The year's sum of the list's own basis counts its Planstand.
            var jahr = criteria.ForBasis(criteria.Basis, 1, 12);
            Assert.Equal((BasisType.Plan, new DateTime(2024, 1, 1), new DateTime(2024, 12, 1), (int?)5), (jahr.Type, jahr.ZeitraumVon, jahr.ZeitraumBis, jahr.PlanstandId));
        }
    }
}
