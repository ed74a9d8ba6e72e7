/*
 * Typed access to the notification service's user-scoped settings; each property reads and writes
 * the ApplicationSettingsBase indexer under its own name.
 */
using System;
using System.Configuration;

namespace Telrovik.Agents.NotificationAgent.Properties;

/// <summary>
/// The service's user settings. Token and SmtpPassword are kept encrypted (see
/// ProtectedConfigurationHelper), under the key in Entropy.
/// </summary>
internal sealed class Settings : ApplicationSettingsBase
{
    /// <summary>
    /// One synchronized instance, shared by ApplySettings and Notify.
    /// </summary>
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting, DefaultSettingValue("https://localhost/")]
    public string ServerUrl { get => (string)this[nameof(ServerUrl)]; set => this[nameof(ServerUrl)] = value; }

    [UserScopedSetting, DefaultSettingValue("60")]
    public int IntervalInSeconds { get => (int)this[nameof(IntervalInSeconds)]; set => this[nameof(IntervalInSeconds)] = value; }

    [UserScopedSetting]
    public byte[] Token { get => (byte[])this[nameof(Token)]; set => this[nameof(Token)] = value; }

    /// <summary>
    /// Connection data for EMailNotificator; the defaults point to a local SMTP server on port 25.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("localhost")]
    public string SmtpHost { get => (string)this[nameof(SmtpHost)]; set => this[nameof(SmtpHost)] = value; }

    [UserScopedSetting, DefaultSettingValue("25")]
    public int SmtpPort { get => (int)this[nameof(SmtpPort)]; set => this[nameof(SmtpPort)] = value; }

    /// <summary>
    /// Empty by default; passed on to EMailNotificator with the decrypted SmtpPassword.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string SmtpUser { get => (string)this[nameof(SmtpUser)]; set => this[nameof(SmtpUser)] = value; }

    /// <summary>
    /// No default: stays null until the configurator sends a password.
    /// </summary>
    [UserScopedSetting]
    public byte[] SmtpPassword { get => (byte[])this[nameof(SmtpPassword)]; set => this[nameof(SmtpPassword)] = value; }

    /// <summary>
    /// The sender address of every mail.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("telrovik@localhost")]
    public string Sender { get => (string)this[nameof(Sender)]; set => this[nameof(Sender)] = value; }

    /// <summary>
    /// The time of day from which the daily summary is sent.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("07:00:00")]
    public TimeSpan DailyNotificationTime { get => (TimeSpan)this[nameof(DailyNotificationTime)]; set => this[nameof(DailyNotificationTime)] = value; }

    [UserScopedSetting]
    public byte[] Entropy { get => (byte[])this[nameof(Entropy)]; set => this[nameof(Entropy)] = value; }

    /// <summary>
    /// The default DateTime.MinValue marks that no run has happened; the first run then sends no
    /// immediate mails and only records its time.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0001-01-01T00:00:00")]
    public DateTime LastImmediateNotification { get => (DateTime)this[nameof(LastImmediateNotification)]; set => this[nameof(LastImmediateNotification)] = value; }

    /// <summary>
    /// DateTime.MinValue until the first summary; its date part decides whether today's summary is
    /// still due, and its full value is where the next summary's events start.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("0001-01-01T00:00:00")]
    public DateTime LastDailyNotification { get => (DateTime)this[nameof(LastDailyNotification)]; set => this[nameof(LastDailyNotification)] = value; }
}
