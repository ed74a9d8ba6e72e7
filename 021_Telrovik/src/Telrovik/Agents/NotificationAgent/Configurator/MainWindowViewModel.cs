using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;

namespace Telrovik.Agents.NotificationAgent.Configurator
{
    /// <summary>
    /// The notification service's settings by name, from its user.config.
    /// </summary>
    internal class MainWindowViewModel : INotifyPropertyChanged
    {
        private const string AgentName = "Telrovik.Agents.NotificationAgent";

        public event PropertyChangedEventHandler PropertyChanged;

        public IDictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        public void Load()
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(GetConfigurationFilePath());

            var userSettingsNode = xmlDocument.SelectSingleNode("configuration/userSettings/" + AgentName + ".Properties.Settings");
            foreach (var setting in userSettingsNode?.ChildNodes.OfType<XmlElement>() ?? Enumerable.Empty<XmlElement>())
            {
                this.Settings[setting.GetAttribute("name")] = setting.SelectSingleNode("value")?.InnerText;
            }

            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Settings)));
        }

        /// <summary>
        /// The newest user.config of the service account, else the defaults beside this program.
        /// </summary>
        private static string GetConfigurationFilePath()
        {
            var root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), @"ServiceProfiles\LocalService\AppData\Local");
            var userConfig = !Directory.Exists(root) ? null :
                (from company in Directory.EnumerateDirectories(root)
                 from application in Directory.EnumerateDirectories(company, AgentName + ".exe_*")
                 from file in Directory.EnumerateFiles(application, "user.config", SearchOption.AllDirectories)
                 orderby File.GetLastWriteTime(file) descending
                 select file).FirstOrDefault();
            return userConfig ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AgentName + ".exe.config");
        }
    }
}
