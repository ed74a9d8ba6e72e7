// The controlling overview's Bilanzgruppe filter reads each Kostenart's Bilanzposition group from the Kostenart
// preview list: that group has to reach the client for every group a Bilanzposition can have.
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Telrovik.BusinessLogicLayer.Buchungen.Overview;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Xunit;

namespace Telrovik.Tests
{
    public class OverviewFilterTests
    {
        [Fact]
        public void KostenartOfAnExpenseGroupReachesTheClientWithItsGroup()
        {
            // As GetKostenartPreviewList maps it (BusinessBaseObjectProfile, BilanzProfile) and WCF sends it.
            var kostenart = new Kostenart { Id = 4, Nummer = "4711", Name = "Miete", Bilanzposition = new Bilanzposition { Id = 2, Name = "Raumkosten", Gruppe = BilanzpositionBase.Bilanzgruppe.Aufwand } };
            var dto = MapperFactory.Instance.GetMapper().Map<KostenartPreviewDto>(kostenart);

            var serializer = new DataContractSerializer(typeof(KostenartPreviewBaseDto));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, dto);
            stream.Position = 0;
            var received = (KostenartPreviewDto)serializer.ReadObject(stream);

            Assert.Equal("Aufwand", received.Bilanzposition.Gruppe.ToString());
        }

        /// <summary>
        /// The overview grouped by Bilanzposition hands out each position's total rounded to the currency.
        /// </summary>
        [Fact]
        public void BilanzpositionSumsAreRounded()
        {
            var kostenart = new Kostenart { Id = 4, BilanzpositionId = 2, Bilanzposition = new Bilanzposition { Id = 2, Gruppe = BilanzpositionBase.Bilanzgruppe.Aufwand, Soll = true } };
            var buchungen = new[] { new Istbuchung { KostenartId = 4, Kostenart = kostenart, Betrag = 10.004m }, new Istbuchung { KostenartId = 4, Kostenart = kostenart, Betrag = 0.003m } };

            var sum = new BilanzOverview(1, 12, b => b.KostenartId).GetSums(buchungen.AsQueryable()).Single();

            Assert.Equal(((int?)4, (int?)2, 10.01m), (sum.AGroupId, sum.BGroupId, sum.Value));
        }
    }
}
