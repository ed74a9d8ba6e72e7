using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.Agents.AutoImport.Notification;

namespace Telrovik.Agents.AutoImport {
	/// <summary>
	/// With /import (as the scheduled task starts it) the files are imported without a window and
	/// without loading WPF; the exit code is 0 when all went well, 1 when files failed and 2 when
	/// the import could not run.
	/// </summary>
	static class Program {
		[STAThread]
		static int Main(string[] args) {
			if (args.Contains("/import", StringComparer.OrdinalIgnoreCase))
				return Import(AutoImportSettings.Load(), null, new ConsoleProgress()).GetAwaiter().GetResult();
			return ShowWindow();
		}

		/// <summary>
		/// A method of its own, so that WPF (App is an Application) is loaded only for the window.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static int ShowWindow() => new App().Run(new MainWindow());

		/// <summary>
		/// Runs the import and sends its result as the settings say (Notifier).
		/// </summary>
		internal static async Task<int> Import(AutoImportSettings settings, string agentToken, IProgress<string> progress) {
			IDictionary<string, Exception> fileErrors = new Dictionary<string, Exception>();
			Exception generalError = null;
			try {
				var importer = new Importer(settings, agentToken);
				await importer.Run(progress, CancellationToken.None);
				fileErrors = importer.FileErrors;
			} catch (Exception e) {
				progress.Report(e.Message);
				generalError = e;
			}
			try {
				Notifier.Send(settings, generalError, fileErrors);
			} catch (Exception e) {
				progress.Report("Die Benachrichtigung konnte nicht gesendet werden: " + e.Message);
			}
			return generalError != null ? 2 : fileErrors.Any() ? 1 : 0;
		}

		sealed class ConsoleProgress : IProgress<string> {
			public void Report(string value) => Console.WriteLine(value);
		}
	}
}
