/*
 * Typed access to the windream service's user-scoped settings; each property reads and writes the
 * ApplicationSettingsBase indexer under its own name.
 */
using System;
using System.Configuration;

namespace Telrovik.Agents.WindreamRechnungAgent.Properties
{
	/// <summary>
	/// The service's user settings. Token and Password are kept encrypted (see
	/// ProtectedConfigurationHelper), under the key in Entropy.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// One synchronized instance, shared by ApplySettings and Transfer.
		/// </summary>
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		[UserScopedSetting, DefaultSettingValue("https://localhost/")]
		public string ServerUrl { get => (string)this[nameof(ServerUrl)]; set => this[nameof(ServerUrl)] = value; }

		[UserScopedSetting, DefaultSettingValue("60")]
		public int IntervalInSeconds { get => (int)this[nameof(IntervalInSeconds)]; set => this[nameof(IntervalInSeconds)] = value; }

		/// <summary>
		/// The encrypted token for the server connection, null until sent.
		/// </summary>
		[UserScopedSetting]
		public byte[] Token { get => (byte[])this[nameof(Token)]; set => this[nameof(Token)] = value; }

		/// <summary>
		/// Domain, ServerName and User are empty until configured; Transfer logs in to windream
		/// with them.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string Domain { get => (string)this[nameof(Domain)]; set => this[nameof(Domain)] = value; }

		[UserScopedSetting, DefaultSettingValue("")]
		public string ServerName { get => (string)this[nameof(ServerName)]; set => this[nameof(ServerName)] = value; }

		[UserScopedSetting, DefaultSettingValue("")]
		public string User { get => (string)this[nameof(User)]; set => this[nameof(User)] = value; }

		/// <summary>
		/// No default: stays null until the configurator sends a password.
		/// </summary>
		[UserScopedSetting]
		public byte[] Password { get => (byte[])this[nameof(Password)]; set => this[nameof(Password)] = value; }

		[UserScopedSetting]
		public byte[] Entropy { get => (byte[])this[nameof(Entropy)]; set => this[nameof(Entropy)] = value; }

		/// <summary>
		/// The creation time of the last document transferred.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("0001-01-01T00:00:00")]
		public DateTime LastDate { get => (DateTime)this[nameof(LastDate)]; set => this[nameof(LastDate)] = value; }
	}
}
