/*
 * Typed access to the service's user-scoped settings; each property reads and writes the
 * ApplicationSettingsBase indexer under its own name.
 */
using System;
using System.Configuration;

namespace Telrovik.Agents.D3RechnungAgent.Properties
{
    /// <summary>
    /// The service's user settings. Token and ConnectionString are kept encrypted (see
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

        /// <summary>
        /// Read by Interval each time; 60 means a run every minute.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("60")]
        public int IntervalInSeconds { get => (int)this[nameof(IntervalInSeconds)]; set => this[nameof(IntervalInSeconds)] = value; }

        /// <summary>
        /// No default: the encrypted byte arrays stay null until the configurator sends a value.
        /// </summary>
        [UserScopedSetting]
        public byte[] Token { get => (byte[])this[nameof(Token)]; set => this[nameof(Token)] = value; }

        [UserScopedSetting]
        public byte[] ConnectionString { get => (byte[])this[nameof(ConnectionString)]; set => this[nameof(ConnectionString)] = value; }

        [UserScopedSetting]
        public byte[] Entropy { get => (byte[])this[nameof(Entropy)]; set => this[nameof(Entropy)] = value; }

        /// <summary>
        /// The default DateTime.MinValue tells D3RechnungService that no invoice has been sent yet.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0001-01-01T00:00:00")]
        public DateTime MaxCreationDate { get => (DateTime)this[nameof(MaxCreationDate)]; set => this[nameof(MaxCreationDate)] = value; }
    }
}
