/*
 * Runs an unattended import of booking files. The constructor validates the configured folders,
 * builds a channel factory for the agents service, and checks the server version and default
 * parser. Run then uploads each matching file, waits for the server to parse and write it, and
 * moves it to the success or error folder. Failures for a single file go into FileErrors, so the
 * run continues; only cancellation stops it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.Agents.Utils;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Import;

namespace Telrovik.Agents.AutoImport {
	class Importer {
		readonly AutoImportSettings settings;
		readonly string agentToken;
		readonly ChannelFactory<ITelrovikAgentsService> channelFactory;
		readonly ImportParserInfo importParserInfo;

		/// <summary>
		/// Keys are the path where a failed file ended up: the error-folder path if it was moved,
		/// otherwise its original path.
		/// </summary>
		public Dictionary<string, Exception> FileErrors { get; } = new Dictionary<string, Exception>();

		public Importer(AutoImportSettings settings, string agentToken = null) {
			this.settings = settings;
			this.agentToken = agentToken;
			AssertPathNotEmpty(this.settings.ImportPath, "zu importierende Dateien");
			AssertWritePermission(this.settings.SuccessPath, "erfolgreiche Importe");
			AssertWritePermission(this.settings.ErrorPath, "fehlerhafte Importe");
			// Uses the passed token if one was given; otherwise it decrypts the stored token with
			// Windows DPAPI at machine scope and the stored entropy. The factory must exist before
			// the version and parser checks, since both call the service.
			channelFactory = CommunicationUtils.CreateAgentsServiceChannelFactory(this.settings.ServerUrl, this.agentToken ?? Encoding.UTF8.GetString(System.Security.Cryptography.ProtectedData.Unprotect(this.settings.Token, this.settings.Entropy, System.Security.Cryptography.DataProtectionScope.LocalMachine)));
			AssertCompatibleServerVersion();
			importParserInfo = GetImportParserInfo();
		}

		/// <summary>
		/// Each call gets a fresh channel. It is closed after success and aborted on any exception,
		/// so a faulted channel is not left open, and the exception is rethrown.
		/// </summary>
		void Execute(Action<ITelrovikAgentsService> action) {
			var client = channelFactory.CreateChannel();
			try {
				action(client);
				((ICommunicationObject)client).Close();
			} catch {
				((ICommunicationObject)client).Abort();
				throw;
			}
		}

		async Task ExecuteAsync(Action<ITelrovikAgentsService> action) => await Task.Run(() => Execute(action));

		T Execute<T>(Func<ITelrovikAgentsService, T> func) {
			var client = channelFactory.CreateChannel();
			try {
				T result = func(client);
				((ICommunicationObject)client).Close();
				return result;
			} catch {
				((ICommunicationObject)client).Abort();
				throw;
			}
		}

		async Task<T> ExecuteAsync<T>(Func<ITelrovikAgentsService, T> func) => await Task.Run(() => Execute(func));

		public async Task Run(IProgress<string> progress, CancellationToken ct) {
			FileErrors.Clear();
			// The list is materialized up front because files are moved out of the folder while
			// they are processed.
			var filePaths = GetUnprocessedFiles(importParserInfo).ToArray();
			if (filePaths.Any()) {
				// This is checked only when there is work; an import already active on the server
				// aborts the whole run.
				await CheckNoImportActive();
				foreach (string filePath in filePaths) {
					ct.ThrowIfCancellationRequested();
					await ProcessFile(filePath, progress, ct);
				}
			} else progress.Report($"Keine unverarbeiteten Dateien im Ordner \"{settings.ImportPath}\" gefunden.");
		}

		async Task ProcessFile(string filePath, IProgress<string> progress, CancellationToken ct) {
			string destinationPath = filePath;
			try {
				progress.Report(filePath + " wird verarbeitet");
				AssertDeletePermission(filePath);

				using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None)) {
					progress.Report("Datei hochladen.");
					await ExecuteAsync(s => s.ReadImport(new ImportUpload(importParserInfo.Name, stream)));
				}
				ct.ThrowIfCancellationRequested();

				// Polls until the server has finished parsing, checking for cancellation between
				// calls.
				while (await ExecuteAsync(s => s.IsParserActive(30)))
					ct.ThrowIfCancellationRequested();

				if(await ExecuteAsync(s => s.AreAllImportbuchungenValid())) {
					progress.Report("Alle Buchungen sind gültig und werden übernommen.");
					// The last import date before writing is the baseline. Success means the date
					// after writing is later, and a missing date counts as DateTime.MinValue.
					DateTime uploadTime = await ExecuteAsync(s => s.GetLastImportDate()) ?? DateTime.MinValue;
					await ExecuteAsync(s => s.WriteImport());

					while (await ExecuteAsync(s => s.IsWriteActive(30)))
						ct.ThrowIfCancellationRequested();
					if ((await ExecuteAsync(s => s.GetLastImportDate()) ?? DateTime.MinValue) > uploadTime) {
						progress.Report("Die Übernahme der Buchungen war erfolgreich.");
						MoveFile(filePath, settings.SuccessPath);
						progress.Report("Die Datei wurde in den Ordner für erfolgreiche Importe verschoben.");
					} else throw new Exception($"Die Übernahme der Buchungen ist gescheitert. Die Datei verbleibt im ursprünglichen Ordner.");
				} else {
					// The file is moved before the throw, so the FileErrors entry records its new
					// path.
					destinationPath = MoveFile(filePath, settings.ErrorPath);
					throw new Exception($"Die Datei enthält fehlerhafte Buchungen oder ist im falschen Format.");
				}
			} catch (Exception e) when(!(e is OperationCanceledException)) {
				progress.Report(e.Message);
				FileErrors.Add(destinationPath, e);
			} finally {
				await ExecuteAsync(s => s.ClearImportList());
			}
		}

		/// <summary>
		/// On a name clash, a 14-digit local timestamp is inserted before the extension, e.g.
		/// buchung.csv becomes "buchung &lt;yyyyMMddHHmmss&gt;.csv". Returns the path actually
		/// used.
		/// </summary>
		static string MoveFile(string sourcePath, string destinationFolder) {
			string destinationPath = Path.Combine(destinationFolder, Path.GetFileName(sourcePath));
			if (File.Exists(destinationPath))
				destinationPath = $"{Path.ChangeExtension(destinationPath, null)} {DateTime.Now:yyyyMMddHHmmss}{Path.GetExtension(sourcePath)}";
			File.Move(sourcePath, destinationPath);
			return destinationPath;
		}

		static void AssertDeletePermission(string filePath) {
			var currentUser = WindowsIdentity.GetCurrent();
			// Deny sorts before Allow because it has the larger enum value. The first Delete rule
			// for the user or one of its groups decides: a deny throws and an allow returns. If no
			// rule matches, the method also throws.
			foreach (FileSystemAccessRule rule in File.GetAccessControl(filePath)
				.GetAccessRules(true, true, typeof(SecurityIdentifier)).OfType<FileSystemAccessRule>()
				.OrderByDescending(e => e.AccessControlType)) {
					if (rule.FileSystemRights.HasFlag(FileSystemRights.Delete)
						&& (currentUser.Groups.Contains(rule.IdentityReference) || currentUser.User.Value == rule.IdentityReference.Value))
					if (rule.AccessControlType != AccessControlType.Allow)
						break;
					else return;
			}
			throw new UnauthorizedAccessException($"Die Datei \"{filePath}\" kann nicht verarbeitet werden, da der aktuelle Benutzer nicht berechtigt ist, die Datei nach Verarbeitung zu entfernen.");
		}

		static void AssertWritePermission(string directoryPath, string directoryUse) {
			AssertPathNotEmpty(directoryPath, directoryUse);
			try {
				// Tests write access by creating and deleting a uniquely named temp file; any
				// failure is rethrown with the folder path.
				string testPath = Path.Combine(directoryPath, $"{Guid.NewGuid():D}.tmp");
				File.WriteAllText(testPath, "Schreibtest für telroVik-Buchungsimport");
				File.Delete(testPath);
			} catch (Exception e) {
				throw new Exception($"In den Pfad \"{directoryPath}\" kann nicht geschrieben werden: {e.Message}", e);
			}
		}

		static void AssertPathNotEmpty(string directoryPath, string directoryUse) {
			if (string.IsNullOrWhiteSpace(directoryPath))
				throw new Exception($"Es ist kein Ordner für {directoryUse} festgelegt.");
		}

		async Task CheckNoImportActive() {
			if (await ExecuteAsync(s => s.IsImportActive()))
				throw new Exception($"Es ist bereits ein Importvorgang aktiv. Bitte prüfen Sie diesen und schließen Sie ihn ggf. ab.");
		}

		ImportParserInfo GetImportParserInfo()
			=> Execute(s => s.GetImportParserInfos()).FirstOrDefault(e => e.IsDefault)
			?? throw new Exception($"In den Systemeinstellungen von telroVik ist kein Standardimporttyp für Istbuchungen festgelegt.");

		IEnumerable<string> GetUnprocessedFiles(ImportParserInfo info) =>
			info.FileExtensions.SelectMany(e => Directory.EnumerateFiles(settings.ImportPath, "*" + e));

		void AssertCompatibleServerVersion() {
			var serverVersion = Execute(s => s.GetServerInfo()).VFileVersion;
			var currentAssemblyVersion = new Version(System.Diagnostics.FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).FileVersion);
			// Only major and minor must match: 5.2.1 against 5.2.7 passes, while 5.3.0 against
			// 5.2.7 throws.
			if (serverVersion.Major != currentAssemblyVersion.Major || serverVersion.Minor != currentAssemblyVersion.Minor)
				throw new Exception($"Die Versionen des Imports ({currentAssemblyVersion}) und des telroVik-Servers ({serverVersion}) passen nicht zusammen.");
		}
	}
}
