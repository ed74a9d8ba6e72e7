/*
 * Overrides the AgentService hooks: ApplySettings upgrades the user settings and merges the
 * configurator's key-prefixed lines, storing Token and Password encrypted, and RunJob runs
 * Transfer. Transfer gets the archive configuration from the server, logs in to windream, walks
 * the documents RechnungCollector finds since LastDate and creates an invoice on the server for
 * each, saving LastDate after every one.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.ServiceModel;
using Telrovik.Agents.Utils;
using Telrovik.Agents.WindreamRechnungAgent.Properties;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Errors;
using WINDREAMLib;
using WMCNNCTDLLLib;
using WMOTOOLLib;

namespace Telrovik.Agents.WindreamRechnungAgent
{
	/// <summary>
	/// Transfers new invoices from windream every IntervalInSeconds. New settings from the
	/// configurator are taken from the shared memory ConfigurationMapName when the service starts.
	/// </summary>
	public class WindreamRechnungService : AgentService
	{
		public const string ConfigurationMapName = @"Global\Telrovik.Agents.WindreamRechnungAgent";
		/// <summary>
		/// CurrentUser scope: Token and Password decrypt only under the account the service runs
		/// as.
		/// </summary>
		private const DataProtectionScope ProtectionScope = DataProtectionScope.CurrentUser;


		public WindreamRechnungService()
		{
			ServiceName = "WindreamRechnungService";
		}

		protected override TimeSpan Interval => TimeSpan.FromSeconds(Settings.Default.IntervalInSeconds);

		protected override void ApplySettings()
		{
			Settings.Default.UpgradeIfRequired();
			ApplyNewConfiguration();
		}

		protected override void RunJob() => Transfer();

		private static void ApplyNewConfiguration()
		{
			var settings = Settings.Default;
			ApplyNewConfiguration(ConfigurationMapName, settings, ProtectionScope, new[] { nameof(Settings.Token), nameof(Settings.Password) }, (key, value, protectedConfiguration) =>
			{
				switch (key)
				{
					case 'u':
						settings.ServerUrl = value;
						break;
					case 'i':
						settings.IntervalInSeconds = int.Parse(value);
						break;
					case 't':
						protectedConfiguration.SetNewProtectedSetting(nameof(Settings.Token), value);
						break;
					case 'd':
						settings.Domain = value;
						break;
					case 's':
						settings.ServerName = value;
						break;
					case 'n':
						settings.User = value;
						break;
					case 'p':
						protectedConfiguration.SetNewProtectedSetting(nameof(Settings.Password), value);
						break;
				}
			});
		}


		private void Transfer()
		{
			var settings = Settings.Default;

			using (var channelFactory = CommunicationUtils.CreateAgentsServiceChannelFactory(settings.ServerUrl, ProtectedConfigurationHelper.GetProtectedSetting(settings, ProtectionScope, nameof(Settings.Token))))
			{
				var configuration = channelFactory.Call(service => service.GetArchiveRechnungConfiguration());
				// Any other configuration type stops the run with its actual type in the
				// exception.
				if (!(configuration is WindreamRechnungConfigurationData windreamConfiguration))
					throw new ConfigurationTypeMismatchException(configuration.GetType());

				var connect = new WMConnect { ServerName = settings.ServerName, MinReqVersion = "3.6", ModuleId = 9 };
				// The password is decrypted from the settings for the login.
				var session = connect.LoginSession(new WMUserIdentity
				{
					aServerName = settings.ServerName,
					aDomain = settings.Domain,
					aUserName = settings.User,
					aPassword = ProtectedConfigurationHelper.GetProtectedSetting(settings, ProtectionScope, nameof(Settings.Password)),
				});
				// The finally makes sure the session is logged out even when the server or the
				// collector throws.
				try
				{
					var collector = new RechnungCollector(session, windreamConfiguration);
					foreach (var result in collector.GetRechnungen(session, settings.LastDate))
					{
						try
						{
							// Each document is sent in its own call: an invoice that already
							// exists counts as done, a partial completion is logged as a warning
							// with the document path, and both still advance LastDate, while any
							// other exception ends the run.
							channelFactory.Call(service => service.CreateRechnung(result.Rechnung));
						}
						catch (FaultException<EntityAlreadyExistsFault>)
						{
						}
						catch (FaultException<OperationPartiallyCompletedFault> ex)
						{
							EventLog.WriteEntry($"{ex.Message} (Dokument {((WindreamArchiveData)result.Rechnung.ArchiveData).Path})", EventLogEntryType.Warning);
						}

						// Progress is stored after each document, so a failure keeps the ones
						// already sent.
						settings.LastDate = result.CreationTime;
						settings.Save();
					}
				}
				finally
				{
					session.Logout();
				}
			}
		}
	}
}
