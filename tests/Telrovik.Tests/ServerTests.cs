using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Net.Sockets;
using System.ServiceModel;
using IisHost;
using Telrovik.Agents.Utils;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Errors;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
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
			var application = OpenWebApplication("admin", out var baseUrl);
			try
			{
				var channelFactory = new ChannelFactory<ITelrovikAgentsService>(new BasicHttpBinding(), baseUrl + "TelrovikAgentsService.svc");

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
				application.Close();
			}
		}

		/// <summary>
		/// The client's tag list through TelrovikService: the tags are read, one is added and one left out, and saved;
		/// the read-back shows the new one and no longer the left-out one.
		/// Run by CoreContextTests on its fresh database, where the tags "Bau 2", "Büro", "Büro 2", "Reise", "Reise 2" exist.
		/// </summary>
		internal static void TelrovikService_SavesAndReadsTags(string user)
		{
			OnTelrovikService(user, channel =>
			{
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
			});
		}

		/// <summary>
		/// A new person through TelrovikService, as the client's Neu creates it: the empty editable one of id 0, filled
		/// with a part-time block in the Kostenstelle offered and a new Personalkategorie, saved and read back.
		/// Run by CoreContextTests on its fresh database, where the admin person (with Personalverwaltung) and the
		/// Kostenstelle "100" exist.
		/// </summary>
		internal static void TelrovikService_SavesPersonWithTeilzeitblock(string user)
		{
			OnTelrovikService(user, channel =>
			{
				var editor = channel.GetPerson(0);
				var person = editor.Dto;
				Assert.True(person.IsWritable);
				(person.Vorname, person.Nachname, person.PN) = ("Nora", "Neu", "2");
				channel.SavePersonalkategories(new[] { new PersonalkategorieDto { Name = "Wissenschaft", Verteilung = 1m } });
				person.Teilzeitblöcke = new[] { new TeilzeitblockWithKategorieDto { Beginn = new DateTime(2024, 1, 1), HoursPerWeek = 20m, Abteilung = editor.Kostenstellen.Single(), Kategorie = channel.GetPersonalkategories().Single() } };
				var read = channel.GetPerson(channel.SavePerson(person)).Dto;
				Assert.Equal("Nora Neu", read.Name);
				var block = read.Teilzeitblöcke.Single();
				Assert.Equal((new DateTime(2024, 1, 1), 20m, "100", "Wissenschaft"), (block.Beginn, block.HoursPerWeek, block.Abteilung.Nummer, block.Kategorie.Name));
			});
		}

		/// <summary>
		/// A group without a name is refused through TelrovikService with the validation fault naming the field.
		/// Run by CoreContextTests on its fresh database, where the admin person (with Personalverwaltung) exists.
		/// </summary>
		internal static void TelrovikService_RefusesGroupWithoutName(string user)
		{
			OnTelrovikService(user, channel =>
			{
				var fault = Assert.Throws<FaultException<ValidationFault>>(() => channel.SaveGroup(new GroupDto { Name = "" }));
				Assert.Equal(nameof(GroupDto.Name), fault.Detail.Errors.Single().PropertyName);
			});
		}

		internal static void OnTelrovikService(string user, Action<ITelrovikService> calls)
		{
			var application = OpenWebApplication(user, out var baseUrl);
			try
			{
				var channel = new ChannelFactory<ITelrovikService>(new BasicHttpBinding(), baseUrl + "TelrovikService.svc").CreateChannel();
				calls(channel);
				((IClientChannel)channel).Close();
			}
			finally
			{
				application.Close();
			}
		}

		/// <summary>
		/// The server as README starts it, through the IIS stand-in, here in the tests' own domain:
		/// Telrovik.ServiceLayer's web/*.svc and web.config lie beside the tests, whose App.config names the database.
		/// </summary>
		private static WebApplication OpenWebApplication(string user, out string baseUrl)
		{
			baseUrl = $"http://127.0.0.1:{GetFreePort()}/";
			var application = new WebApplication();
			application.Open(baseUrl, user);
			return application;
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
