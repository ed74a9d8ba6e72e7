using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Telrovik.Agents.Utils;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.ServiceLayer;
using Telrovik.Shared;
using Xunit;

namespace Telrovik.Tests
{
	public class ServerTests
	{
		/// <summary>
		/// The agents' job through the server: TelrovikAgentsService hosted as IIS would host it, an
		/// agent hands in an invoice. Creating invoices needs the module Rechnung; without a licence
		/// file the server refuses it, and the refusal reaches the agent as a fault.
		/// </summary>
		[Fact]
		public void AgentsService_RefusesCreateRechnungWithoutLicence()
		{
			var address = $"http://127.0.0.1:{GetFreePort()}/TelrovikAgentsService.svc";
			var host = new ServiceHost(typeof(TelrovikAgentsService));
			host.AddServiceEndpoint(typeof(ITelrovikAgentsService), new BasicHttpBinding(), address);
			// Mono's ServiceHost takes no behaviour attributes of the service class but ServiceBehavior.
			if (host.Description.Behaviors.Find<TelrovikServiceBehaviorAttribute>() == null)
				host.Description.Behaviors.Add(new TelrovikServiceBehaviorAttribute());
			host.Open();
			try
			{
				var channelFactory = new ChannelFactory<ITelrovikAgentsService>(new BasicHttpBinding(), address);

				var serverInfo = channelFactory.Call(s => s.GetServerInfo());
				Assert.Equal(typeof(TelrovikAgentsService).Assembly.GetName().Version.Major, serverInfo.VFileVersion.Major);
				Assert.Equal(LicenseModule.None, serverInfo.LicensedModules);

				var rechnung = new RechnungDto { Sequenznummer = "R-2024-1", CreatedAt = DateTime.Now, Rechnungsdatum = DateTime.Today, IdentNr = 70001 };
				var fault = Assert.ThrowsAny<FaultException>(() => channelFactory.Call(s => s.CreateRechnung(rechnung)));
				var messages = new List<string> { fault.Message };
				for (var detail = (fault as FaultException<ExceptionDetail>)?.Detail; detail != null; detail = detail.InnerException)
					messages.Add(detail.Message);
				Assert.Contains(messages, m => m.Contains("\"Rechnung\" ist nicht lizensiert"));
			}
			finally
			{
				host.Close();
			}
		}

		private static int GetFreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}
}
