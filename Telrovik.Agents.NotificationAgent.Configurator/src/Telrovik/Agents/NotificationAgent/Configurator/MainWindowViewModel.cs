using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Xml;
using Telrovik.Agents.D3RechnungAgent.Configurator;
using Telrovik.Agents.D3RechnungAgent.Configurator.Wpf;

namespace Telrovik.Agents.NotificationAgent.Configurator
{
    /// <summary>
    /// Shows the notification service's settings from its user.config and hands them to the service
    /// through the shared memory it reads at its start (Telrovik.Agents.Utils.ConfigurationUtils),
    /// then restarts it. The properties are named as the service's settings.
    /// </summary>
    internal class MainWindowViewModel : ViewModel
    {
        private const string AgentName = "Telrovik.Agents.NotificationAgent";
        private const string ServiceName = "TelrovikNotification";
        private const string ConfigurationMapName = @"Global\Telrovik.Agents.NotificationAgent";

        public MainWindowViewModel()
        {
            this.SaveCommand = new RelayCommand(_ => this.Save());
        }

        public string ServerUrl { get; set; }

        public int IntervalInSeconds { get; set; }

        public string Token { get; set; }

        public string SmtpHost { get; set; }

        public int SmtpPort { get; set; }

        /// <summary>
        /// Defaults of the service (its Settings class) for the settings its .exe.config leaves out.
        /// </summary>
        public string SmtpUser { get; set; } = string.Empty;

        public string SmtpPassword { get; set; }

        public string Sender { get; set; }

        public TimeSpan DailyNotificationTime { get; set; } = TimeSpan.FromHours(7);

        public ICommand SaveCommand { get; }

        /// <summary>
        /// Token and SmtpPassword are stored encrypted; they are only written, from the password boxes.
        /// </summary>
        public void Load()
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(AgentServiceSettings.GetConfigurationFilePath(AgentName));

            var userSettingsNode = xmlDocument.SelectSingleNode("configuration/userSettings/" + AgentName + ".Properties.Settings");
            foreach (var setting in userSettingsNode?.ChildNodes.OfType<XmlElement>() ?? Enumerable.Empty<XmlElement>())
            {
                var property = this.GetType().GetProperty(setting.GetAttribute("name"));
                if (property != null && property.Name != nameof(this.Token) && property.Name != nameof(this.SmtpPassword))
                    property.SetValue(this, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(setting.SelectSingleNode("value")?.InnerText));
            }

            this.OnPropertyChanged(string.Empty);
        }

        private void Save() => AgentServiceSettings.Apply(this, ConfigurationMapName, ServiceName, new[]
        {
            // The keys that NotificationService.ApplyNewConfiguration reads.
            "u:" + this.ServerUrl,
            "i:" + this.IntervalInSeconds,
            string.IsNullOrEmpty(this.Token) ? null : "t:" + this.Token,
            "h:" + this.SmtpHost,
            "o:" + this.SmtpPort,
            "n:" + this.SmtpUser,
            string.IsNullOrEmpty(this.SmtpPassword) ? null : "p:" + this.SmtpPassword,
            "s:" + this.Sender,
            "d:" + this.DailyNotificationTime,
        });
    }
}
