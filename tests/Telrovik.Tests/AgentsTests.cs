using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Text;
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
using WINDREAMLib;
using WMCNNCTDLLLib;
using WMOTOOLLib;
using Xunit;
using D3 = Telrovik.Agents.D3RechnungAgent;
using Windream = Telrovik.Agents.WindreamRechnungAgent;

namespace Telrovik.Tests
{
	public class AgentsTests
	{
		/// <summary>
		/// The d.3 agent's query and reader on a small d.3 table set in PostgreSQL (.ci/run starts it).
		/// The query is built on a SqlCommand, as the agent does for SQL Server, and run with the
		/// same text and parameters through Npgsql.
		/// </summary>
		[Fact]
		public void D3Agent_ReadsInvoicesFiledAfterMaxCreationDate()
		{
			const string server = "Host=127.0.0.1;Port=5432;Username=telrovik;Password=telrovik;";
			using (var connection = new NpgsqlConnection(server + "Database=postgres"))
			{
				connection.Open();
				new NpgsqlCommand("DROP DATABASE IF EXISTS telrovik_d3_test", connection).ExecuteNonQuery();
				new NpgsqlCommand("CREATE DATABASE telrovik_d3_test", connection).ExecuteNonQuery();
			}
			using (var connection = new NpgsqlConnection(server + "Database=telrovik_d3_test"))
			{
				connection.Open();
				new NpgsqlCommand(@"CREATE TABLE firmen_spezifisch (doku_id varchar(10), kue_dokuart varchar(4), dok_dat_feld_1 varchar(35), dok_dat_feld_2 varchar(35), dok_dat_feld_3 numeric(12,2), dok_dat_feld_4 varchar(5));
					CREATE TABLE phys_datei (doku_id varchar(10), datum_einbring timestamp);
					INSERT INTO firmen_spezifisch VALUES ('P000001', 'ERE', 'Alt GmbH', 'R-0', 10, 'N'), ('P000002', 'ERE', 'Neu GmbH', 'R-1', 120.50, 'J'), ('P000003', 'LIE', 'Lieferschein', 'L-1', 1, 'N');
					INSERT INTO phys_datei VALUES ('P000001', '2024-01-01 08:00'), ('P000002', '2024-02-01 09:30'), ('P000003', '2024-02-02 10:00');", connection).ExecuteNonQuery();

				var configuration = new D3RechnungConfigurationData
				{
					DocTypeShort = "ERE",
					PropertyDictionary = new Dictionary<string, int> { ["Name"] = 1, ["Rechnungsnummer"] = 2, ["Betrag"] = 3, ["E028453E"] = 4 },
				};
				var sqlCommand = new SqlCommand();
				D3.RechnungQueryGenerator.ApplyQuery(sqlCommand, configuration, new DateTime(2024, 1, 15));

				var command = new NpgsqlCommand(sqlCommand.CommandText, connection);
				foreach (SqlParameter parameter in sqlCommand.Parameters)
					command.Parameters.AddWithValue(parameter.ParameterName, parameter.Value);
				var rechnungen = new List<RechnungDto>();
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
						rechnungen.Add(new D3.RechnungReader(configuration.PropertyDictionary).ReadRechnung(reader));
				}

				var rechnung = Assert.Single(rechnungen);
				Assert.Equal("Neu GmbH", rechnung.Name);
				Assert.Equal("R-1", rechnung.Rechnungsnummer);
				Assert.Equal(-120.50m, rechnung.Betrag);
				Assert.Equal(new DateTime(2024, 2, 1, 9, 30, 0), rechnung.CreatedAt);
				Assert.Equal(new[] { "P000002" }, ((D3ArchiveData)rechnung.ArchiveData).DocumentIds);
			}
		}

		/// <summary>
		/// The windream agent's collector reads an invoice from the windream stand-in's folder and
		/// hands it to a telroVik agents service hosted here.
		/// </summary>
		[Fact]
		public void WindreamAgent_SendsInvoiceFromArchiveToService()
		{
			var root = Path.Combine(Path.GetTempPath(), "windream_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "Rechnungen"));
			new XElement("Windream",
				new XElement("Attribute", new XAttribute("Name", "szKreditor"), new XAttribute("Type", "String")),
				new XElement("Attribute", new XAttribute("Name", "szRechnungsnummer"), new XAttribute("Type", "String")),
				new XElement("Attribute", new XAttribute("Name", "decBetrag"), new XAttribute("Type", "Currency")),
				new XElement("ObjectType", new XAttribute("Id", 7), new XAttribute("Name", "Eingangsrechnung"))).Save(Path.Combine(root, ".schema.xml"));
			File.WriteAllText(Path.Combine(root, "Rechnungen", "R-1.pdf"), "%PDF");
			new XElement("Object", new XAttribute("Type", "Eingangsrechnung"), new XAttribute("Created", "2024-02-01T09:30:00"),
				new XElement("Value", new XAttribute("Name", "szKreditor"), "Neu GmbH"),
				new XElement("Value", new XAttribute("Name", "szRechnungsnummer"), "R-1"),
				new XElement("Value", new XAttribute("Name", "decBetrag"), "120.50")).Save(Path.Combine(root, "Rechnungen", "R-1.pdf.wm"));

			var service = new AgentsService();
			using (var host = new ServiceHost(service, new Uri("http://127.0.0.1:18733/")))
			{
				host.AddServiceEndpoint(typeof(ITelrovikAgentsService), new BasicHttpBinding(), "TelrovikAgentsService.svc");
				host.Open();

				var session = new WMConnect { ServerName = root }.LoginSession(new WMUserIdentity { aUserName = "agent" });
				var collector = new Windream.RechnungCollector(session, new WindreamRechnungConfigurationData
				{
					RechnungDocumentTypeId = 7,
					PropertyMapping = new Dictionary<string, string> { ["Name"] = "szKreditor", ["Rechnungsnummer"] = "szRechnungsnummer", ["Betrag"] = "decBetrag" },
				});
				using (var channelFactory = new ChannelFactory<ITelrovikAgentsService>(new BasicHttpBinding(), "http://127.0.0.1:18733/TelrovikAgentsService.svc"))
				{
					foreach (var result in collector.GetRechnungen(session, new DateTime(2024, 1, 1)))
						channelFactory.Call(s => s.CreateRechnung(result.Rechnung));
				}
			}

			var rechnung = Assert.Single(service.Rechnungen);
			Assert.Equal("Neu GmbH", rechnung.Name);
			Assert.Equal("R-1", rechnung.Rechnungsnummer);
			Assert.Equal(120.50m, rechnung.Betrag);
			Assert.Equal("EUR", rechnung.Währung);
			Assert.Equal(new DateTime(2024, 2, 1, 9, 30, 0), rechnung.CreatedAt);
			Assert.Equal(Path.Combine("/Rechnungen", "R-1.pdf").Replace('/', Path.DirectorySeparatorChar), ((WindreamArchiveData)rechnung.ArchiveData).Path);
			Directory.Delete(root, true);
		}

		/// <summary>
		/// The notification agent mails an event to its receiver through an SMTP server on this
		/// machine. (netDumbster 3.1.1 drops every multipart mail under Mono, so a small SMTP
		/// receiver below takes the mail, and MimeKit reads it.)
		/// </summary>
		[Fact]
		public void NotificationAgent_MailsImmediateEventToReceiver()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var received = Task.Run(() => ReceiveMail(listener));

			using (var notificator = new EMailNotificator("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "", "", "telrovik@localhost"))
			{
				// The receiver offers no STARTTLS, which the notificator always asks for.
				((SmtpClient)typeof(EMailNotificator).GetField("client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(notificator)).EnableSsl = false;
				notificator.NotifyImmediately(new[]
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
				});
			}
			listener.Stop();

			var mail = MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(received.Result)));
			Assert.Equal("vera@localhost", mail.To.Mailboxes.Single().Address);
			Assert.Equal("Rechnung abgewiesen (ER-7)", mail.Subject);
			Assert.Contains("Berta Prüfer hat die Rechnung abgewiesen.", mail.TextBody);
			Assert.Contains("cid:ecologo", mail.HtmlBody);
			Assert.Contains(mail.BodyParts, part => part.ContentId == "ecologo" && part.ContentType.MimeType == "image/png");
		}

		/// <summary>
		/// Takes one mail over SMTP and returns its data.
		/// </summary>
		private static string ReceiveMail(TcpListener listener)
		{
			using (var client = listener.AcceptTcpClient())
			using (var stream = client.GetStream())
			using (var reader = new StreamReader(stream))
			using (var writer = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true })
			{
				var data = new StringBuilder();
				writer.WriteLine("220 localhost");
				for (var line = reader.ReadLine(); line != null && !line.StartsWith("QUIT"); line = reader.ReadLine())
				{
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

		[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
		private class AgentsService : ITelrovikAgentsService
		{
			public List<RechnungDto> Rechnungen { get; } = new List<RechnungDto>();

			public int CreateRechnung(RechnungDto rechnungDto)
			{
				Rechnungen.Add(rechnungDto);
				return Rechnungen.Count;
			}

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
			public ArchiveRechnungConfigurationData GetArchiveRechnungConfiguration() => throw new NotSupportedException();
			public IEnumerable<RechnungWithNotificationReceivers> GetEskalierteRechnungenWithNotificationReceivers() => throw new NotSupportedException();
			public IEnumerable<RechnungEvents> GetImmediateNotificationEvents(DateTime since) => throw new NotSupportedException();
			public IEnumerable<RechnungEvents> GetDailyNotificationEvents(DateTime since) => throw new NotSupportedException();
		}
	}
}
