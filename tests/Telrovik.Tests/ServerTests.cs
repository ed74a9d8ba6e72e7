using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Net.Sockets;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using Telrovik.Agents.Utils;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Business;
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

		/// <summary>
		/// The client's Stammdaten job through TelrovikService: the tags are read, one is added and
		/// one left out, and saved; the read-back shows the new one and no longer the left-out one.
		/// Run by CoreContextTests on its fresh database, where the admin person and the tags
		/// "Bau 2", "Büro", "Büro 2", "Reise", "Reise 2" exist.
		/// </summary>
		internal static void TelrovikService_SavesAndReadsTags(IPrincipal caller)
		{
			var address = $"http://127.0.0.1:{GetFreePort()}/TelrovikService.svc";
			var host = new ServiceHost(typeof(TelrovikService));
			host.AddServiceEndpoint(typeof(ITelrovikService), new BasicHttpBinding(), address);
			if (host.Description.Behaviors.Find<TelrovikServiceBehaviorAttribute>() == null)
				host.Description.Behaviors.Add(new TelrovikServiceBehaviorAttribute());
			// Without a security context CallerOperationInvoker keeps the host's principal; the
			// host's principal of this test is the caller's.
			host.Description.Behaviors.Add(new HostPrincipalBehavior(caller));
			host.Open();
			try
			{
				var channelFactory = new ChannelFactory<ITelrovikService>(new BasicHttpBinding(), address);
				var channel = channelFactory.CreateChannel();

				var tags = channel.GetTags().ToList();
				Assert.Equal(new[] { "Bau 2", "Büro", "Büro 2", "Reise", "Reise 2" }, tags.Select(t => t.Name).OrderBy(n => n));
				// InRechnung needs the module Rechnung; without a licence the mapper leaves it unset.
				Assert.False(tags.Single(t => t.Name == "Büro").InRechnung);

				tags.RemoveAll(t => t.Name == "Reise 2");
				tags.Add(new TagDto { Name = "Werkstatt" });
				channel.SaveTags(tags);

				var saved = channel.GetTags().ToList();
				Assert.Equal(new[] { "Bau 2", "Büro", "Büro 2", "Reise", "Werkstatt" }, saved.Select(t => t.Name).OrderBy(n => n));
				Assert.NotEqual(0, saved.Single(t => t.Name == "Werkstatt").Id);
				Assert.Equal(tags.Single(t => t.Name == "Büro").Id, saved.Single(t => t.Name == "Büro").Id);
				((IClientChannel)channel).Close();
			}
			finally
			{
				host.Close();
			}
		}

		private sealed class HostPrincipalBehavior : IServiceBehavior
		{
			private readonly IPrincipal principal;

			public HostPrincipalBehavior(IPrincipal principal) => this.principal = principal;

			public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase) { }

			public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints, System.ServiceModel.Channels.BindingParameterCollection bindingParameters) { }

			public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
			{
				foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
					foreach (EndpointDispatcher endpointDispatcher in channelDispatcher.Endpoints)
						foreach (DispatchOperation operation in endpointDispatcher.DispatchRuntime.Operations)
							operation.Invoker = new Invoker(operation.Invoker, principal);
			}

			private sealed class Invoker : IOperationInvoker
			{
				private readonly IOperationInvoker invoker;
				private readonly IPrincipal principal;

				public Invoker(IOperationInvoker invoker, IPrincipal principal)
				{
					this.invoker = invoker;
					this.principal = principal;
				}

				public bool IsSynchronous => invoker.IsSynchronous;

				public object[] AllocateInputs() => invoker.AllocateInputs();

				public object Invoke(object instance, object[] inputs, out object[] outputs)
				{
					Thread.CurrentPrincipal = principal;
					return invoker.Invoke(instance, inputs, out outputs);
				}

				public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state) => throw new NotSupportedException();

				public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result) => throw new NotSupportedException();
			}
		}

		internal static int GetFreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}
}
