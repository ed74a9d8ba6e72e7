using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Npgsql;
using Telrovik.Agents.AutoImport;
using Telrovik.Archives.D3One;
using Telrovik.Finance.EvaDiamant;
using Telrovik.Umberto.Archive;
using Telrovik.Umberto.FiBu;
using Xunit;

// Mono's loader once crashed when test collections loaded assemblies side by side: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telrovik.Tests
{
	/// <summary>
	/// Needs the PostgreSQL server of App.config (.ci/run starts it).
	/// </summary>
	public class DataInitializerTests
	{
		private const string Server = "Host=127.0.0.1;Port=5432;Username=telrovik;Password=telrovik";

		[Fact]
		public void Initialize_BringsFreshDatabaseToCurrentSchema()
		{
			var database = "telrovik_di_" + Guid.NewGuid().ToString("N").Substring(0, 12);
			var target = $"{Server};Database={database};Search Path=dbo";
			try
			{
				// DataInitializer.exe reads its own DataInitializer.exe.config (provider, EF configuration), so it runs as a process.
				var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataInitializer.exe");
				var start = new ProcessStartInfo(exe, $"/initialize \"{Server};Database=postgres\" \"{target}\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true };
				using (var process = Process.Start(start))
				{
					var output = process.StandardOutput.ReadToEnd();
					process.WaitForExit();
					Assert.True(process.ExitCode == 0, output);
				}

				// Enlist=false: after AutoImportTests' failed https call, Mono's WCF leaves its transaction ambient on the thread.
				using (var connection = new NpgsqlConnection(target + ";Enlist=false"))
				using (var command = new NpgsqlCommand("SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = 'dbo' AND table_name = '__MigrationHistory'", connection))
				{
					connection.Open();
					Assert.Equal(1L, (long)command.ExecuteScalar());
					command.CommandText = "SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = 'dbo'";
					Assert.True((long)command.ExecuteScalar() > 50);
					// The server's model: the booking types of the business layer share Istbuchungs by a discriminator.
					command.CommandText = "SELECT COUNT(*) FROM information_schema.columns WHERE table_schema = 'dbo' AND table_name = 'Istbuchungs' AND column_name = 'Discriminator'";
					Assert.Equal(1L, (long)command.ExecuteScalar());
				}
			}
			finally
			{
				NpgsqlConnection.ClearAllPools();
				using (var connection = new NpgsqlConnection($"{Server};Database=postgres;Enlist=false"))
				using (var command = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{database}\"", connection))
				{
					connection.Open();
					command.ExecuteNonQuery();
				}
			}
		}
	}

	public partial class UmbertoTests : IDisposable
	{
		private readonly string installation = Path.Combine(Path.GetTempPath(), "telrovik-umberto-" + Guid.NewGuid().ToString("N"));

		public UmbertoTests()
		{
			Directory.CreateDirectory(Path.Combine(installation, "bin"));
		}

		public void Dispose() => Directory.Delete(installation, true);

		[Fact]
		public void FiBuConfiguration_SavedAndLoadedAgain()
		{
			// A new configuration as "Neue FiBu-Konfiguration" makes it; the file path is the one Umberto uses (bin\FiBu.config).
			var node = new EvaDiamant(null, Path.Combine(installation, @"bin\FiBu.config"));
			node.Configuration.KNr = 4711;
			node.Configuration.User = "fibu";
			node.Configuration.Password = "geheim";
			node.Configuration.Mandant = "01";
			Assert.True(node.IsChanged);

			node.AcceptChanges();
			Assert.False(node.IsChanged);

			var loaded = Assert.IsType<EvaDiamant>(FiBuBase.CreateInstanceExistingConfig(installation));
			Assert.Equal(node.Configuration, loaded.Configuration);
			Assert.False(loaded.IsChanged);
		}

		[Fact]
		public void ArchiveConfiguration_SavedAndLoadedAgain()
		{
			var node = new D3One(null, Path.Combine(installation, @"bin\Archive.config"));
			node.Configuration.Host = "https://d3one.example";
			node.Configuration.Repository = "R1";
			node.ContextMenuCommands.Single(c => c.Header == "Neue Eingangsrechnungskategorie").Execute(null);
			var category = (D3OneDocType)node.Children.Single();
			category.Id = "RECH";
			category.Prefix = "ER";
			category.AddFieldCommand.Execute(nameof(AddObject.Field));
			var field = (D3OneDocTypeField)category.Fields.Single();
			field.Field = Archives.Common.Field.Rechnungsnummer;
			field.Id = "11";
			category.AddFieldCommand.Execute(nameof(AddObject.Filter));
			var filter = category.Fields.OfType<D3OneDocTypeFilter>().Single();
			filter.Field = "12";
			filter.DataType = DataType.Integer;
			filter.StringValue = "7";
			Assert.True(node.IsChanged);

			node.AcceptChanges();
			Assert.False(node.IsChanged);

			var loaded = Assert.IsType<D3One>(ArchiveBase.CreateInstanceExistingConfig(installation));
			Assert.Equal("https://d3one.example", loaded.Configuration.Host);
			var loadedCategory = Assert.IsType<RechnungCategory>(loaded.Configuration.Categories.Single());
			Assert.Equal("RECH", loadedCategory.Id);
			Assert.Equal("ER", loadedCategory.Prefix);
			Assert.Equal("11", loadedCategory.Fields[Archives.Common.Field.Rechnungsnummer]);
			Assert.False(loaded.IsChanged);
			// Saved again as loaded, the number filter stays a number.
			Assert.Equal(7, ((D3OneDocType)loaded.Children.Single()).Category.Filters["12"]);
		}

		/// <summary>
		/// The Windream node's context menu and connection test as the window runs them, on the Windream stand-in (a
		/// folder with .schema.xml): the new document type lists the archive's types, the test reports success.
		/// </summary>
		[Fact]
		public void Windream_ContextMenuAndConnectionTest()
		{
			var server = Path.Combine(installation, "windream");
			Directory.CreateDirectory(server);
			new XElement("Windream", new XElement("Attribute", new XAttribute("Name", "szBelegnummer"), new XAttribute("Type", "String"), new XAttribute("Length", 20)),
				new XElement("ObjectType", new XAttribute("Id", 3), new XAttribute("Name", "Beleg"), new XElement("Attribute", new XAttribute("Name", "szBelegnummer"))))
				.Save(Path.Combine(server, ".schema.xml"));
			var node = new Windream(null, Path.Combine(installation, @"bin\Archive.config"));
			node.Configuration.ServerName = server;
			// The stand-in has no COM session of its own (Windream.WMSession): it logs on with the identity.
			node.UseIdentity = true;
			node.UserIdentity.ServerName = server;
			node.UserIdentity.User = "archiv";

			node.ContextMenuCommands.Single(c => c.Header == "Neue Belegart").Execute(null);
			var docType = (WindreamDocTypeBeleg)node.Children.Single();
			Assert.Equal(new[] { "Beleg" }, docType.AvailableDocTypes);
			docType.Name = "Beleg";
			Assert.Equal(new[] { "szBelegnummer" }, docType.AvailableFields);

			var output = new StringWriter();
			var console = Console.Out;
			Console.SetOut(output);
			try
			{
				node.TestConfigCommand.Execute(null);
			}
			finally
			{
				Console.SetOut(console);
			}
			Assert.Contains("Verbindung erfolgreich", output.ToString());
		}
	}

	public class AutoImportTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "telrovik-autoimport-" + Guid.NewGuid().ToString("N"));

		public void Dispose() => Directory.Delete(folder, true);

		/// <summary>
		/// The import job as the scheduled task starts it: settings from the file, the token protected for the machine,
		/// folder checks, then the agents service (none listens here, so the job ends at the server).
		/// </summary>
		[Fact]
		public void Importer_ChecksFoldersThenAsksServer()
		{
			foreach (var name in new[] { "in", "ok", "error" })
				Directory.CreateDirectory(Path.Combine(folder, name));
			var settings = new AutoImportSettings { ServerUrl = "https://127.0.0.1:1/telrovik/", ImportPath = Path.Combine(folder, "in"), SuccessPath = Path.Combine(folder, "ok"), ErrorPath = Path.Combine(folder, "error") };
			settings.SetToken("AGENT001" + new string('x', 120));
			settings.SetMailPassword("geheim");
			settings.Save(Path.Combine(folder, "AutoImport.config"));

			var loaded = AutoImportSettings.Load(Path.Combine(folder, "AutoImport.config"));
			Assert.Equal(settings.ImportPath, loaded.ImportPath);
			Assert.Equal("AGENT001" + new string('x', 120), Encoding.UTF8.GetString(ProtectedData.Unprotect(loaded.Token, loaded.Entropy, DataProtectionScope.LocalMachine)));
			Assert.Equal("geheim", loaded.GetMailPassword());

			loaded.ErrorPath = null;
			Assert.Contains("fehlerhafte Importe", Assert.ThrowsAny<Exception>(() => new Importer(loaded)).Message);

			loaded.ErrorPath = settings.ErrorPath;
			// With the folders in place the job gets to the server's version check; no server listens there (and Mono's
			// WCF has no reliable-session channel for the agents binding), so it stops there without touching a file.
			var error = Assert.ThrowsAny<Exception>(() => new Importer(loaded));
			Assert.Contains("AssertCompatibleServerVersion", error.StackTrace);
			Assert.Empty(Directory.GetFiles(Path.Combine(folder, "ok")));
		}

		/// <summary>
		/// /import as Program runs it: an import that can't run (no server listens) is told to the web hook as an adaptive card.
		/// </summary>
		[Fact]
		public async Task Import_SendsFailureToWebHook()
		{
			Directory.CreateDirectory(folder);
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			var port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			using (var listener = new HttpListener())
			{
				listener.Prefixes.Add($"http://127.0.0.1:{port}/hook/");
				listener.Start();
				var received = listener.GetContextAsync();
				var settings = new AutoImportSettings { ServerUrl = "https://127.0.0.1:1/telrovik/", ImportPath = folder, SuccessPath = folder, ErrorPath = folder, UseWebHook = true, WebHookUrl = $"http://127.0.0.1:{port}/hook/" };
				var import = Task.Run(() => Program.Import(settings, "AGENT001" + new string('x', 120), new Progress<string>()));

				var context = await received;
				string card;
				using (var reader = new StreamReader(context.Request.InputStream))
					card = reader.ReadToEnd();
				context.Response.Close();
				Assert.Equal(2, await import);
				Assert.Equal("application/json", context.Request.ContentType);
				Assert.Contains("\"type\":\"AdaptiveCard\"", card);
				Assert.Contains("\"color\":\"Attention\"", card);
				Assert.Contains("Buchungsimport", card);
			}
		}
	}
}
