/*
 * Overrides the AgentService hooks: ApplySettings upgrades the user settings and merges the
 * configurator's key-prefixed lines, storing Token and SmtpPassword encrypted, and RunJob runs
 * Notify. Notify fetches events from the server through one channel factory and mails them through
 * one EMailNotificator, then records the run times in LastImmediateNotification and
 * LastDailyNotification, which decide what the next run asks for.
 */
using System;
using System.Security.Cryptography;
using Telrovik.Agents.NotificationAgent.Properties;
using Telrovik.Agents.Utils;

namespace Telrovik.Agents.NotificationAgent;

/// <summary>
/// Every IntervalInSeconds sends the mails for the events since the last run, and once a day from
/// DailyNotificationTime on the daily summary and the reminders of escalated invoices. New settings
/// from the configurator are taken from the shared memory ConfigurationMapName when the service
/// starts.
/// </summary>
public class NotificationService : AgentService
{
    public const string ConfigurationMapName = @"Global\Telrovik.Agents.NotificationAgent";
    private const DataProtectionScope ProtectionScope = DataProtectionScope.CurrentUser;


    public NotificationService()
    {
        ServiceName = "TelrovikNotification";
    }

    protected override TimeSpan Interval => TimeSpan.FromSeconds(Settings.Default.IntervalInSeconds);

    protected override void ApplySettings()
    {
        Settings.Default.UpgradeIfRequired();
        ApplyNewConfiguration();
    }

    protected override void RunJob() => Notify();

    private static void ApplyNewConfiguration()
    {
        var settings = Settings.Default;
        // Keys not listed in the switch are ignored.
        ApplyNewConfiguration(ConfigurationMapName, settings, ProtectionScope, new[] { nameof(Settings.Token), nameof(Settings.SmtpPassword) }, (key, value, protectedConfiguration) =>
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
                case 'h':
                    settings.SmtpHost = value;
                    break;
                case 'o':
                    settings.SmtpPort = int.Parse(value);
                    break;
                case 'n':
                    settings.SmtpUser = value;
                    break;
                case 'p':
                    protectedConfiguration.SetNewProtectedSetting(nameof(Settings.SmtpPassword), value);
                    break;
                case 's':
                    settings.Sender = value;
                    break;
                case 'd':
                    // TimeSpan.Parse takes a time of day such as 07:00:00 and throws on anything
                    // it cannot read.
                    settings.DailyNotificationTime = TimeSpan.Parse(value);
                    break;
            }
        });
    }


    private static void Notify()
    {
        var settings = Settings.Default;
        // Taken once, so both timestamps recorded in this run are the same instant.
        var now = DateTime.Now;

        using var channelFactory = CommunicationUtils.CreateAgentsServiceChannelFactory(settings.ServerUrl, ProtectedConfigurationHelper.GetProtectedSetting(settings, ProtectionScope, nameof(Settings.Token)));
        using var notificator = new EMailNotificator(settings.SmtpHost, settings.SmtpPort, settings.SmtpUser, ProtectedConfigurationHelper.GetProtectedSetting(settings, ProtectionScope, nameof(Settings.SmtpPassword)), settings.Sender);

        // The first run only marks the start; events before it are not sent.
        if (settings.LastImmediateNotification != default)
        {
            var since = settings.LastImmediateNotification;
            notificator.NotifyImmediately(channelFactory.Call(service => service.GetImmediateNotificationEvents(since)));
        }
        // Set even on the first run, so the next run asks for events from this moment on.
        settings.LastImmediateNotification = now;

        // Once per calendar day, at the first run at or after DailyNotificationTime: with the
        // default 07:00 and a summary last sent the day before, a run at 06:59 waits and the run
        // at 07:00 sends.
        if (settings.LastDailyNotification.Date < now.Date && now.TimeOfDay >= settings.DailyNotificationTime)
        {
            // On the very first summary the window is the previous 24 hours.
            var since = settings.LastDailyNotification != default ? settings.LastDailyNotification : now.AddDays(-1);
            notificator.Notify(channelFactory.Call(service => service.GetDailyNotificationEvents(since)), since);
            notificator.Notify(channelFactory.Call(service => service.GetEskalierteRechnungenWithNotificationReceivers()));
            settings.LastDailyNotification = now;
        }

        // Nothing reaches the file before this point; LastImmediateNotification is assigned only
        // after NotifyImmediately returns and LastDailyNotification only after both summary calls,
        // so a throw in either leaves its timestamp, and its events, for the next run.
        settings.Save();
    }
}
