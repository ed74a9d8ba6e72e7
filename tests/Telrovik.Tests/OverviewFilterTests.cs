// The controlling overview's Bilanzgruppe filter reads each Kostenart's Bilanzposition group from the Kostenart
// preview list: that group has to reach the client for every group a Bilanzposition can have.
using System.IO;
using System.Runtime.Serialization;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Bilanz;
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
    }
}
