using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using MimeKit;
using Npgsql;
using Telrovik.Agents.NotificationAgent;
using Telrovik.Agents.Utils;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Import;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Xunit;
using D3 = Telrovik.Agents.D3RechnungAgent;
using Windream = Telrovik.Agents.WindreamRechnungAgent;

namespace Telrovik.Tests
{
	/// <summary>
	/// Each agent as mono-service runs it: its settings handed over as the configurators do (the shared memory that
	/// the service reads in OnStart), then its loop against an agents service over plain HTTP.
	/// </summary>
	public class AgentsTests
	{
		/// <summary>
		/// The windream agent takes a new invoice from the windream stand-in's folder and sends it.
		/// </summary>
		[Fact]
		public void WindreamAgent_SendsInvoiceFromArchive()
		{
			var root = Path.Combine(Path.GetTempPath(), "windream_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "Rechnungen"));
			new XElement("Windream",
				new XElement("Attribute", new XAttribute("Name", "szKreditor"), new XAttribute("Type", "String")),
				new XElement("Attribute", new XAttribute("Name", "szRechnungsnummer"), new XAttribute("Type", "String")),
				new XElement("Attribute", new XAttribute("Name", "decBetrag"), new XAttribute("Type", "Currency")),
				new XElement("ObjectType", new XAttribute("Id", 7), new XAttribute("Name", "Eingangsrechnung"))).Save(Path.Combine(root, ".schema.xml"));
			File.WriteAllText(Path.Combine(root, "Rechnungen", "R-1.pdf"), "%PDF");
			// Newer than what an earlier run left as the agent's progress; windream keeps whole seconds.
			var created = DateTime.Now.AddSeconds(-1);
			created = created.AddTicks(-(created.Ticks % TimeSpan.TicksPerSecond));
			new XElement("Object", new XAttribute("Type", "Eingangsrechnung"), new XAttribute("Created", created.ToString("s")),
				new XElement("Value", new XAttribute("Name", "szKreditor"), "Neu GmbH"),
				new XElement("Value", new XAttribute("Name", "szRechnungsnummer"), "R-1"),
				new XElement("Value", new XAttribute("Name", "decBetrag"), "120.50")).Save(Path.Combine(root, "Rechnungen", "R-1.pdf.wm"));

			var server = new AgentsService(new WindreamRechnungConfigurationData
			{
				RechnungDocumentTypeId = 7,
				PropertyMapping = new Dictionary<string, string> { ["Name"] = "szKreditor", ["Rechnungsnummer"] = "szRechnungsnummer", ["Betrag"] = "decBetrag" },
			});
			using (var host = Host(server, out var serverUrl))
			{
				var agent = new Windream.WindreamRechnungService();
				Start(agent, Windream.WindreamRechnungService.ConfigurationMapName, "u:" + serverUrl, "i:1", "s:" + root, "n:agent");
				WaitFor(() => server.Rechnungen.Any());
				Stop(agent);
			}

			var rechnung = server.Rechnungen.Single();
			Assert.Equal("Neu GmbH", rechnung.Name);
			Assert.Equal("R-1", rechnung.Rechnungsnummer);
			Assert.Equal(120.50m, rechnung.Betrag);
			Assert.Equal(created, rechnung.CreatedAt);
			Assert.Equal(Path.Combine("/Rechnungen", "R-1.pdf").Replace('/', Path.DirectorySeparatorChar), ((WindreamArchiveData)rechnung.ArchiveData).Path);
			Directory.Delete(root, true);
		}

		private const string D3Server = "Host=127.0.0.1;Port=5432;Username=telrovik;Password=telrovik;";

		/// <summary>
		/// A new, empty PostgreSQL database for a d.3 agent's tables, opened.
		/// </summary>
		private static NpgsqlConnection NewD3Database(string name)
		{
			using (var connection = new NpgsqlConnection(D3Server + "Database=postgres"))
			{
				connection.Open();
				new NpgsqlCommand($"DROP DATABASE IF EXISTS {name}", connection).ExecuteNonQuery();
				new NpgsqlCommand($"CREATE DATABASE {name}", connection).ExecuteNonQuery();
			}
			var database = new NpgsqlConnection(D3Server + "Database=" + name);
			database.Open();
			return database;
		}

		/// <summary>
		/// The d.3 agent reads its d.3 tables in PostgreSQL (.ci/run starts it) through the provider its config names:
		/// a document filed after its start is sent; the one there before is not. Its SQL Server statements run as
		/// written (SELECT TOP 1 among them).
		/// </summary>
		[Fact]
		public void D3Agent_SendsInvoiceFiledAfterItsStart()
		{
			using (var connection = NewD3Database("telrovik_d3_test"))
			{
				new NpgsqlCommand(@"CREATE TABLE firmen_spezifisch (doku_id varchar(10), kue_dokuart varchar(4), dok_dat_feld_1 varchar(35), dok_dat_feld_2 varchar(35), dok_dat_feld_3 numeric(12,2), dok_dat_feld_4 varchar(5));
					CREATE TABLE phys_datei (doku_id varchar(10), datum_einbring timestamp);
					INSERT INTO firmen_spezifisch VALUES ('P000001', 'ERE', 'Alt GmbH', 'R-0', 10, 'N'), ('P000003', 'LIE', 'Lieferschein', 'L-1', 1, 'N');
					INSERT INTO phys_datei VALUES ('P000001', '2024-01-01 08:00'), ('P000003', '2024-02-02 10:00');", connection).ExecuteNonQuery();

				var agentsService = new AgentsService(new D3RechnungConfigurationData
				{
					DocTypeShort = "ERE",
					PropertyDictionary = new Dictionary<string, int> { ["Name"] = 1, ["Rechnungsnummer"] = 2, ["Betrag"] = 3, ["E028453E"] = 4 },
				});
				DateTime filed;
				using (var host = Host(agentsService, out var serverUrl))
				{
					var agent = new D3.D3RechnungService();
					Start(agent, D3.D3RechnungService.ConfigurationMapName, "u:" + serverUrl, "i:1", "c:" + D3Server + "Database=telrovik_d3_test");
					// The second cycle has begun: the first has taken the archive's state at the start.
					WaitFor(() => agentsService.ConfigurationCalls >= 2);
					filed = DateTime.Now.AddSeconds(-1);
					var insert = new NpgsqlCommand(@"INSERT INTO firmen_spezifisch VALUES ('P000002', 'ERE', 'Neu GmbH', 'R-1', 120.50, 'J');
						INSERT INTO phys_datei VALUES ('P000002', @filed);", connection);
					insert.Parameters.AddWithValue("filed", filed);
					insert.ExecuteNonQuery();
					WaitFor(() => agentsService.Rechnungen.Any());
					Stop(agent);
				}

				var rechnung = agentsService.Rechnungen.Single();
				Assert.Equal("Neu GmbH", rechnung.Name);
				Assert.Equal("R-1", rechnung.Rechnungsnummer);
				Assert.Equal(-120.50m, rechnung.Betrag);
				Assert.Equal(filed, rechnung.CreatedAt.Value, TimeSpan.FromMilliseconds(1));
				Assert.Equal(new[] { "P000002" }, ((D3ArchiveData)rechnung.ArchiveData).DocumentIds);
			}
		}

		/// <summary>
		/// Two invoices filed at the same moment, the second refused by the server: the next transfer, which starts
		/// from the moment the first one left as progress, still sends the second.
		/// </summary>
		[Fact]
		public void D3Agent_SendsInvoiceFiledWithTheLastSentOne_AfterAFailedTransfer()
		{
			using (var connection = NewD3Database("telrovik_d3_progress_test"))
			{
				new NpgsqlCommand(@"CREATE TABLE firmen_spezifisch (doku_id varchar(10), kue_dokuart varchar(4), dok_dat_feld_1 varchar(35), dok_dat_feld_2 varchar(35));
					CREATE TABLE phys_datei (doku_id varchar(10), datum_einbring timestamp);
					INSERT INTO firmen_spezifisch VALUES ('P000001', 'ERE', 'Alt GmbH', 'R-1'), ('P000002', 'ERE', 'Neu GmbH', '" + AgentsService.Refused + @"');
					INSERT INTO phys_datei VALUES ('P000001', '2024-03-01 10:00'), ('P000002', '2024-03-01 10:00');", connection).ExecuteNonQuery();

				var agentsService = new AgentsService(null);
				var configuration = new D3RechnungConfigurationData
				{
					DocTypeShort = "ERE",
					PropertyDictionary = new Dictionary<string, int> { ["Name"] = 1, ["Rechnungsnummer"] = 2 },
				};
				var connectionFactory = new D3.SqlDbConnectionFactory(D3Server + "Database=telrovik_d3_progress_test");
				var progress = new DateTime(2024, 1, 1);
				using (Host(agentsService, out var serverUrl))
				using (var channelFactory = CommunicationUtils.CreateAgentsServiceChannelFactory(serverUrl, ""))
				{
					var collector = new D3.RechnungCollector(connectionFactory, channelFactory, configuration, null, progress);
					collector.MaxCreationDateChanged += (sender, date) => progress = date;
					Assert.ThrowsAny<FaultException>(() => collector.Transfer());
					Assert.Equal(new DateTime(2024, 3, 1, 10, 0, 0), progress);

					new NpgsqlCommand("UPDATE firmen_spezifisch SET dok_dat_feld_2 = 'R-2' WHERE doku_id = 'P000002'", connection).ExecuteNonQuery();
					new D3.RechnungCollector(connectionFactory, channelFactory, configuration, null, progress).Transfer();
				}

				Assert.Contains("R-2", agentsService.Rechnungen.Select(r => r.Rechnungsnummer));
			}
		}

		/// <summary>
		/// The notification agent asks for the events since its last run and mails them to the receiver through an
		/// SMTP server on this machine, over STARTTLS as it always asks for (the test trusts the receiver's
		/// certificate).
		/// </summary>
		[Fact]
		public void NotificationAgent_MailsEventsItGets()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var received = Task.Run(() => ReceiveMail(listener));
			var server = new AgentsService(null)
			{
				ImmediateEvents = new[]
				{
					new RechnungEvents
					{
						Rechnung = new RechnungPreviewDto { Name = "Neu GmbH", Rechnungsnummer = "R-1", Sequenznummer = "ER-7", Betrag = 120.50m, Währung = "EUR" },
						Events = new[]
						{
							new RechnungEvent
							{
								Event = NotificationEvents.Rejected,
								TriggeredBy = new PersonListDto { Vorname = "Berta", Nachname = "Prüfer" },
								Receivers = new[] { new PersonWithEMailListDto { Id = 3, Vorname = "Vera", Nachname = "Antwort", EMail = "vera@localhost" } },
							},
						},
					},
				},
			};
			ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
			try
			{
				using (Host(server, out var serverUrl))
				{
					var agent = new NotificationService();
					Start(agent, NotificationService.ConfigurationMapName, "u:" + serverUrl, "i:1", "h:127.0.0.1", "o:" + ((IPEndPoint)listener.LocalEndpoint).Port, "s:telrovik@localhost");
					Assert.True(received.Wait(TimeSpan.FromSeconds(30)));
					Stop(agent);
				}
			}
			finally
			{
				ServicePointManager.ServerCertificateValidationCallback = null;
				listener.Stop();
			}

			var mail = MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(received.Result)));
			Assert.Equal("vera@localhost", mail.To.Mailboxes.Single().Address);
			Assert.Equal("Rechnung abgewiesen (ER-7)", mail.Subject);
			Assert.Contains("Berta Prüfer hat die Rechnung abgewiesen.", mail.TextBody);
			Assert.Contains("cid:ecologo", mail.HtmlBody);
			Assert.Contains(mail.BodyParts, part => part.ContentId == "ecologo" && part.ContentType.MimeType == "image/png");
		}

		/// <summary>
		/// A receiver whose address is malformed is kept as a failure of that receiver: the others still get their mail.
		/// </summary>
		[Fact]
		public void NotificationAgent_MailsOtherReceivers_WhenOneAddressIsMalformed()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var received = Task.Run(() => ReceiveMail(listener));
			var events = new[]
			{
				new RechnungEvents
				{
					Rechnung = new RechnungPreviewDto { Name = "Neu GmbH", Rechnungsnummer = "R-1", Sequenznummer = "ER-7", Betrag = 120.50m, Währung = "EUR" },
					Events = new[]
					{
						new RechnungEvent
						{
							Event = NotificationEvents.Rejected,
							TriggeredBy = new PersonListDto { Vorname = "Berta", Nachname = "Prüfer" },
							Receivers = new[]
							{
								new PersonWithEMailListDto { Id = 4, Vorname = "Otto", Nachname = "Tippfehler", EMail = "otto at localhost" },
								new PersonWithEMailListDto { Id = 3, Vorname = "Vera", Nachname = "Antwort", EMail = "vera@localhost" },
							},
						},
					},
				},
			};
			ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
			try
			{
				var failures = Assert.Throws<AggregateException>(() =>
				{
					using (var notificator = new EMailNotificator("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "", "", "telrovik@localhost"))
						notificator.NotifyImmediately(events);
				});
				Assert.IsType<FormatException>(failures.InnerExceptions.Single());
				Assert.True(received.Wait(TimeSpan.FromSeconds(30)));
			}
			finally
			{
				ServicePointManager.ServerCertificateValidationCallback = null;
				listener.Stop();
			}

			var mail = MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(received.Result)));
			Assert.Equal("vera@localhost", mail.To.Mailboxes.Single().Address);
		}

		/// <summary>
		/// The windream agent's mapping with the Gutschrift code field: a document whose code is empty is an invoice,
		/// its amount keeps its sign.
		/// </summary>
		[Fact]
		public void WindreamAgent_KeepsAmountOfDocumentWithoutCode()
		{
			var root = Path.Combine(Path.GetTempPath(), "windream_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "Rechnungen"));
			new XElement("Windream",
				new XElement("Attribute", new XAttribute("Name", "szRechnungsnummer"), new XAttribute("Type", "String")),
				new XElement("Attribute", new XAttribute("Name", "decBetrag"), new XAttribute("Type", "Currency")),
				new XElement("Attribute", new XAttribute("Name", "szBelegart"), new XAttribute("Type", "String")),
				new XElement("ObjectType", new XAttribute("Id", 7), new XAttribute("Name", "Eingangsrechnung"))).Save(Path.Combine(root, ".schema.xml"));
			File.WriteAllText(Path.Combine(root, "Rechnungen", "R-1.pdf"), "%PDF");
			new XElement("Object", new XAttribute("Type", "Eingangsrechnung"), new XAttribute("Created", "2024-03-15T10:00:00"),
				new XElement("Value", new XAttribute("Name", "szRechnungsnummer"), "R-1"),
				new XElement("Value", new XAttribute("Name", "decBetrag"), "120.50")).Save(Path.Combine(root, "Rechnungen", "R-1.pdf.wm"));

			var session = new WMCNNCTDLLLib.WMConnect { ServerName = root }.LoginSession(new WMOTOOLLib.WMUserIdentity { aServerName = root, aUserName = "agent" });
			try
			{
				var collector = new Windream.RechnungCollector(session, new WindreamRechnungConfigurationData
				{
					RechnungDocumentTypeId = 7,
					PropertyMapping = new Dictionary<string, string> { ["Rechnungsnummer"] = "szRechnungsnummer", ["Betrag"] = "decBetrag", ["7EC49B25"] = "szBelegart" },
				});
				var rechnung = collector.GetRechnungen(session, DateTime.MinValue).Single().Rechnung;
				Assert.Equal("R-1", rechnung.Rechnungsnummer);
				Assert.Equal(120.50m, rechnung.Betrag);
				// Still found when a transfer left its moment of creation as progress.
				Assert.Single(collector.GetRechnungen(session, new DateTime(2024, 3, 15, 10, 0, 0)));
			}
			finally
			{
				session.Logout();
				Directory.Delete(root, true);
			}
		}

		/// <summary>
		/// A call after a call that the server refused with a fault goes through on the same channel factory.
		/// </summary>
		[Fact]
		public void Call_AfterFaultedCall_Works()
		{
			var server = new AgentsService(null);
			using (Host(server, out var serverUrl))
			using (var channelFactory = CommunicationUtils.CreateAgentsServiceChannelFactory(serverUrl, ""))
			{
				Assert.ThrowsAny<FaultException>(() => channelFactory.Call(s => s.CreateRechnung(new RechnungDto { Rechnungsnummer = AgentsService.Refused })));
				Assert.Equal(1, channelFactory.Call(s => s.CreateRechnung(new RechnungDto { Rechnungsnummer = "R-1" })));
			}
		}

		/// <summary>
		/// The agents' server for a test: the agents' contract over BasicHttpBinding at the address that the
		/// stand-in for IIS serves; serverUrl is what an agent's ServerUrl names.
		/// </summary>
		private static ServiceHost Host(ITelrovikAgentsService service, out string serverUrl)
		{
			serverUrl = $"http://127.0.0.1:{ServerTests.GetFreePort()}/TelrovikAgentsService.svc";
			var host = new ServiceHost(service);
			host.AddServiceEndpoint(typeof(ITelrovikAgentsService), new BasicHttpBinding(), serverUrl);
			host.Open();
			return host;
		}

		/// <summary>
		/// Hands the settings to the service as its configurator does (a "k:value" line each in the shared memory
		/// it reads while it starts) and starts it as the service control manager does.
		/// </summary>
		private static void Start(ServiceBase service, string mapName, params string[] settings)
		{
			using (var mmf = MemoryMappedFile.CreateNew(mapName, 4096))
			{
				using (var writer = new StreamWriter(mmf.CreateViewStream()))
				{
					foreach (var setting in settings)
						writer.WriteLine(setting);
				}
				typeof(ServiceBase).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { new string[0] });
			}
		}

		private static void Stop(ServiceBase service) => typeof(ServiceBase).GetMethod("OnStop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);

		private static void WaitFor(Func<bool> condition)
		{
			for (var start = DateTime.UtcNow; !condition(); Thread.Sleep(100))
				Assert.True(DateTime.UtcNow - start < TimeSpan.FromSeconds(30), "The agent did not get there in 30 seconds.");
		}

		/// <summary>
		/// Takes one mail over SMTP with STARTTLS and returns its data. (netDumbster offers no STARTTLS and drops
		/// multipart mails under Mono.)
		/// </summary>
		private static string ReceiveMail(TcpListener listener)
		{
			var certificate = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "localhost.pfx"), "");
			using (var client = listener.AcceptTcpClient())
			{
				Stream stream = client.GetStream();
				var reader = new StreamReader(stream);
				var writer = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true };
				var data = new StringBuilder();
				writer.WriteLine("220 localhost");
				for (var line = reader.ReadLine(); line != null && !line.StartsWith("QUIT"); line = reader.ReadLine())
				{
					if (line.StartsWith("EHLO"))
					{
						writer.WriteLine("250-localhost");
						writer.WriteLine("250 STARTTLS");
						continue;
					}
					if (line.StartsWith("STARTTLS"))
					{
						writer.WriteLine("220 Ready to start TLS");
						var tls = new SslStream(stream);
						tls.AuthenticateAsServer(certificate);
						stream = tls;
						reader = new StreamReader(tls);
						writer = new StreamWriter(tls) { NewLine = "\r\n", AutoFlush = true };
						continue;
					}
					if (line.StartsWith("DATA"))
					{
						writer.WriteLine("354 Start mail input");
						for (var dataLine = reader.ReadLine(); dataLine != "."; dataLine = reader.ReadLine())
							data.Append(dataLine).Append("\r\n");
					}
					writer.WriteLine("250 OK");
				}
				writer.WriteLine("221 Bye");
				return data.ToString();
			}
		}

		[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
		private class AgentsService : ITelrovikAgentsService
		{
			public const string Refused = "refused";

			private readonly ArchiveRechnungConfigurationData configuration;
			private int configurationCalls;

			public AgentsService(ArchiveRechnungConfigurationData configuration) => this.configuration = configuration;

			public List<RechnungDto> Rechnungen { get; } = new List<RechnungDto>();

			public int ConfigurationCalls => configurationCalls;

			/// <summary>
			/// Given once: later asks get none.
			/// </summary>
			public RechnungEvents[] ImmediateEvents { get; set; }

			public int CreateRechnung(RechnungDto rechnungDto)
			{
				if (rechnungDto.Rechnungsnummer == Refused)
					throw new FaultException("refused");
				lock (Rechnungen)
				{
					Rechnungen.Add(rechnungDto);
					return Rechnungen.Count;
				}
			}

			public ArchiveRechnungConfigurationData GetArchiveRechnungConfiguration()
			{
				Interlocked.Increment(ref configurationCalls);
				return configuration;
			}

			public IEnumerable<RechnungEvents> GetImmediateNotificationEvents(DateTime since)
			{
				var events = ImmediateEvents ?? new RechnungEvents[0];
				ImmediateEvents = null;
				return events;
			}

			public IEnumerable<RechnungEvents> GetDailyNotificationEvents(DateTime since) => new RechnungEvents[0];
			public IEnumerable<RechnungWithNotificationReceivers> GetEskalierteRechnungenWithNotificationReceivers() => new RechnungWithNotificationReceivers[0];
			public ServerInfo GetServerInfo() => throw new NotSupportedException();
			public IEnumerable<ImportParserInfo> GetImportParserInfos() => throw new NotSupportedException();
			public bool IsImportActive() => throw new NotSupportedException();
			public void ReadImport(ImportUpload importData) => throw new NotSupportedException();
			public bool IsParserActive(int timeout) => throw new NotSupportedException();
			public bool AreAllImportbuchungenValid() => throw new NotSupportedException();
			public DateTime? GetLastImportDate() => throw new NotSupportedException();
			public void WriteImport() => throw new NotSupportedException();
			public bool IsWriteActive(int timeout) => throw new NotSupportedException();
			public void ClearImportList() => throw new NotSupportedException();
		}
	}
}
