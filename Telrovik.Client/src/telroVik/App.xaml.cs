/*
 * Prepares the WPF application before any window opens. The static constructor registers a toolkit
 * license, makes types and LINQ methods available to QuickConverter expressions, and stores
 * unhandled exceptions through a process-wide handler. On startup the UI language follows the
 * current culture, a missing per-user roaming configuration directory marks a first run and
 * triggers settings migration, and a "/localhelp" argument enables local help before the default
 * client connection is registered.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;

using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Settings;

using Microsoft.WindowsAPICodePack.Dialogs;

namespace telroVik {
    
	public partial class App : Application {

		static App () {
			_ = Xceed.Wpf.Toolkit.Licenser.LicenseKey = 
				"YOUR-XCEED-LICENSE-KEY";
			// Registering these types lets QuickConverter binding expressions use their members by
			// name; Enumerable adds the LINQ extension methods.
			QuickConverter.EquationTokenizer.AddNamespace (typeof (object));
			QuickConverter.EquationTokenizer.AddNamespace (
				typeof (Visibility)
			);
			QuickConverter.EquationTokenizer.AddNamespace (
				typeof (Thickness)
			);
			QuickConverter.EquationTokenizer.AddExtensionMethods (
				typeof (System.Linq.Enumerable)
			);
			AppDomain.CurrentDomain.UnhandledException += 
				CurrentDomain_UnhandledException;
		}

		#region Unbehandelte Ausnahmen

		private static void CurrentDomain_UnhandledException (
			object sender, UnhandledExceptionEventArgs e
		) {
			// ExceptionObject is typed as object, so values that are not an Exception are not
			// stored.
			if (e.ExceptionObject is Exception exception) {
				ExceptionStore.Save (exception);
			}
		}

		#endregion

		#region Revisions- und Migrationslogik

		protected override void OnStartup (StartupEventArgs e) {
			base.OnStartup (e);

			var language = 
				XmlLanguage.GetLanguage (
					CultureInfo.CurrentCulture.Name
				);
			// Overriding the default Language metadata makes text elements, table columns and
			// framework elements format numbers and dates with the current culture instead of the
			// WPF default of en-US.
			FrameworkContentElement
				.LanguageProperty
				.OverrideMetadata (
					typeof (TextElement),
					new FrameworkPropertyMetadata (language)
				);

			FrameworkContentElement
				.LanguageProperty
				.OverrideMetadata (
					typeof (TableColumn),
					new FrameworkPropertyMetadata (language)
				);

			FrameworkElement
				.LanguageProperty
				.OverrideMetadata (
					typeof (FrameworkElement),
					new FrameworkPropertyMetadata (language)
				);

			// Migration runs only when the roaming configuration directory does not exist yet.
			IsFirstRun = !Directory.Exists (
				GlobalResources.GetConfigurationDirectoryPath (
					ConfigurationUserLevel.PerUserRoaming
				)
			);

			if (IsFirstRun) {
				Upgrade ();
			}

			UseLocalHelp = 
				e.Args.Any (a => a.Equals (
					"/localhelp", 
					StringComparison.CurrentCultureIgnoreCase
				));

			// Gewünschte Verbindung herstellen
			ClientConnector.RegisterDefault ();
		}

		public static bool IsFirstRun {
			get;
			private set;
		}

		public static bool UseLocalHelp {
			get;
			private set;
		}

		private static void Upgrade () {
			try {
				SettingsUpgrader.Upgrade ();
			}
			catch (Exception exception) {
				// A failed migration is shown in a modal dialog, and startup then continues.
				new TaskDialog {
					Caption = "Client-Aktualisierung",
					Icon = TaskDialogStandardIcon.Error,
					InstructionText = 
						"Bei der Übernahme der Einstellungen aus der " + 
						"vorherigen Version ist ein Fehler aufgetreten",
					Text = exception.Message
				}.ShowModal ();
			}
		} 
		#endregion
	}
}
