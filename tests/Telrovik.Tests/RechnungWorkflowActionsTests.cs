using System.ServiceModel;
using IisHost;
using Telrovik.BusinessObjects;
using Xunit;

namespace Telrovik.Tests
{
	public class RechnungWorkflowActionsTests
	{
		/// <summary>
		/// The invoice editor's workflow actions through TelrovikService, hosted as IIS would host
		/// it: Zurückstellen, Rückstellung aufheben, Abweisen and Neu starten reach RechnungManager,
		/// which needs the module Rechnung; without a licence file it refuses them alike (Abweisen
		/// here) with a fault naming it, before any invoice is looked up (so the id needs no database).
		/// </summary>
		[Fact]
		public void TelrovikService_RefusesWorkflowActionsWithoutLicence()
		{
			var baseUrl = $"http://127.0.0.1:{ServerTests.GetFreePort()}/";
			var application = new WebApplication();
			application.Open(baseUrl, "admin");
			try
			{
				var channel = new ChannelFactory<ITelrovikService>(new BasicHttpBinding(), baseUrl + "TelrovikService.svc").CreateChannel();
				var fault = Assert.Throws<FaultException<ExceptionDetail>>(() => channel.RejectRechnung(1, "Doppelt eingegangen"));
				Assert.Equal("Telrovik.BusinessLogicLayer.License.LicenseException", fault.Detail.Type);
				Assert.Contains("\"Rechnung\" ist nicht lizensiert", fault.Message);
				((IClientChannel)channel).Close();
			}
			finally
			{
				application.Close();
			}
		}
	}
}
