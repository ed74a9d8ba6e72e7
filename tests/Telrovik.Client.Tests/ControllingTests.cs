// Client tests (controlling): the booking list that a value of the controlling overview
// opens. Only WPF-free code is touched (BuchungListCriteria), so they run under Mono too.
using System;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.Client.Business.Controlling.Finanzcontrolling;
using Xunit;

namespace Telrovik.Tests.Client
{
    public class BuchungListCriteriaTests
    {
        [Fact]
        public void OverviewLinkGivesTheBookingListsPeriod()
        {
            // As SumColumnDefinition.GetUri writes it for a plan column of February to March.
            var criteria = BuchungListCriteria.Parse(new Uri("telrovik:Buchungen?type=Plan&year=2024&fromMonth=2&untilMonth=3&planstandId=5"));

            Assert.Equal(BasisDto.BasisType.Plan, criteria.Type);
            Assert.Equal(new DateTime(2024, 2, 1), criteria.ZeitraumVon);
            // The service counts the whole month of the upper bound.
            Assert.Equal(new DateTime(2024, 3, 1), criteria.ZeitraumBis);
            Assert.Equal(5, criteria.PlanstandId);
        }

        [Fact]
        public void LinkWithoutMonthsOrPlanstandCoversTheYear()
        {
            var criteria = BuchungListCriteria.Parse(new Uri("telrovik:Buchungen?type=Ist&year=2023&planstandId="));
            criteria.SetBaseObject(KostenträgerListBaseDto.Empty);

            Assert.Equal(new DateTime(2023, 1, 1), criteria.ZeitraumVon);
            Assert.Equal(new DateTime(2023, 12, 1), criteria.ZeitraumBis);
            Assert.Null(criteria.PlanstandId);
            // The overview's group "Elemente ohne Kostenträger" lists the bookings without one.
            Assert.Same(KostenträgerListBaseDto.Empty, criteria.Kostenträger);
            Assert.Null(BuchungListCriteria.Parse(new Uri("telrovik:Kapazitäten?type=Plan&year=2024&unit=Stunden")));
        }
    }
}
