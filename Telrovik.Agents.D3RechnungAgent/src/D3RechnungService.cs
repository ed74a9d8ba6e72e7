/*
 * Overrides the AgentService hooks: ApplySettings upgrades the user settings and merges the
 * key-prefixed lines the configurator left in shared memory, storing Token and ConnectionString
 * encrypted; RunJob runs Transfer, which fetches the archive configuration from the server and
 * lets RechnungCollector send new invoices from the database. Progress is kept in MaxCreationDate,
 * saved in the settings, and in maxDokuId, held only in memory.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using Telrovik.Agents.D3RechnungAgent.Properties;
using Telrovik.Agents.Utils;
using Telrovik.BusinessObjects.Archive;

namespace Telrovik.Agents.D3RechnungAgent
{
	/// <summary>
	/// Transfers new invoices from the d.3 database every IntervalInSeconds. New settings from the
	/// configurator are taken from the shared memory ConfigurationMapName when the service starts.
	/// </summary>
	public class D3RechnungService : AgentService
	{
		public const string ConfigurationMapName = @"Global\Telrovik.Agents.D3RechnungAgent";
		/// <summary>
		/// CurrentUser scope means the stored secrets decrypt only under the account the service
		/// runs as.
		/// </summary>
		private const DataProtectionScope ProtectionScope = DataProtectionScope.CurrentUser;

		/// <summary>
		/// Null until determined in Transfer; never saved, so a restart before the first sent
		/// invoice determines it anew.
		/// </summary>
		private string maxDokuId;

		public D3RechnungService()
		{
			ServiceName = "D3RechnungService";
		}

		protected override TimeSpan Interval => TimeSpan.FromSeconds(Settings.Default.IntervalInSeconds);

		protected override void ApplySettings()
		{
			// Upgrade first, so values from an earlier version's settings are in place before the
			// new lines overwrite them.
			Settings.Default.UpgradeIfRequired();
			ApplyNewConfiguration();
		}

		protected override void RunJob() => Transfer();

		private static void ApplyNewConfiguration()
		{
			var settings = Settings.Default;
			ApplyNewConfiguration(ConfigurationMapName, settings, ProtectionScope, new[] { nameof(Settings.Token), nameof(Settings.ConnectionString) }, (key, value, protectedConfiguration) =>
			{
				switch (key)
				{
					case 'u':
						settings.ServerUrl = value;
						break;
					case 'i':
						// int.Parse throws on a line that is not a number.
						settings.IntervalInSeconds = int.Parse(value);
						break;
					case 't':
						protectedConfiguration.SetNewProtectedSetting(nameof(Settings.Token), value);
						break;
					case 'c':
						protectedConfiguration.SetNewProtectedSetting(nameof(Settings.ConnectionString), value);
						break;
				}
			});
		}


		private void Transfer()
		{
			var settings = Settings.Default;
			var dbConnectionFactory = new SqlDbConnectionFactory(ProtectedConfigurationHelper.GetProtectedSetting(settings, ProtectionScope, nameof(Settings.ConnectionString)));

			using (var channelFactory = CommunicationUtils.CreateAgentsServiceChannelFactory(settings.ServerUrl, ProtectedConfigurationHelper.GetProtectedSetting(settings, ProtectionScope, nameof(Settings.Token))))
			{
				// The cast throws when the server returns another kind of archive configuration.
				var configuration = (D3RechnungConfigurationData)channelFactory.Call(service => service.GetArchiveRechnungConfiguration());

				// Until the first invoice is sent, only documents after those in the archive at
				// the service's start are transferred.
				if (settings.MaxCreationDate == default(DateTime) && maxDokuId == null)
				{
					maxDokuId = MaxDokuIdProvider.GetInitialMaxDokuId(dbConnectionFactory, configuration.DocTypeShort);
				}

				var collector = new RechnungCollector(dbConnectionFactory, channelFactory, configuration, maxDokuId, settings.MaxCreationDate);
				// Saved at once on each advance, so a failure later in the run keeps what was
				// reached.
				collector.MaxCreationDateChanged += (sender, maxCreationDate) =>
				{
					settings.MaxCreationDate = maxCreationDate;
					settings.Save();
				};
				collector.WarningOnCreation += (sender, message) => EventLog.WriteEntry(message, EventLogEntryType.Warning);
				collector.Transfer();
			}
		}
	}
}
