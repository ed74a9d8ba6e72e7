/*
 * Backs the configurator window: Load reads server URL and interval from the service's
 * configuration file, and SaveCommand passes every field as one line with a one-letter key to
 * AgentServiceSettings.Apply. The keys u, i, t and c match the switch in
 * D3RechnungService.ApplyNewConfiguration.
 */
using System.Windows.Input;
using Telrovik.Agents.D3RechnungAgent.Configurator.Wpf;

namespace Telrovik.Agents.D3RechnungAgent.Configurator
{
    /// <summary>
    /// Shows the service's settings from its user.config and hands changed ones to the service
    /// through the shared memory it reads at its start (Telrovik.Agents.Utils.ConfigurationUtils),
    /// then restarts it.
    /// </summary>
    internal class MainWindowViewModel : ViewModel
    {
        private const string AgentName = "Telrovik.Agents.D3RechnungAgent";
        private const string ServiceName = "D3RechnungService";
        /// <summary>
        /// Must equal D3RechnungService.ConfigurationMapName, or the service never sees the
        /// settings.
        /// </summary>
        private const string ConfigurationMapName = @"Global\Telrovik.Agents.D3RechnungAgent";

        public MainWindowViewModel()
        {
            this.SaveCommand = new RelayCommand(_ => this.Save());
        }

        public string ServerUrl { get; set; }

        public int IntervalInSeconds { get; set; }

        public string Token { get; set; }

        public string ConnectionString { get; set; }

        public ICommand SaveCommand { get; }

        public void Load()
        {
            var configuration = ConfigurationLoader.LoadConfiguration(AgentServiceSettings.GetConfigurationFilePath(AgentName));
            this.ServerUrl = configuration.ServerUrl;
            this.IntervalInSeconds = configuration.IntervalInSeconds;
            // The plain auto-properties raise no change events, so the empty name refreshes all
            // bindings at once.
            this.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Token and ConnectionString become null entries when empty; Load never fills them, so the
        /// secrets are not shown.
        /// </summary>
        private void Save() => AgentServiceSettings.Apply(this, ConfigurationMapName, ServiceName, new[]
        {
            "u:" + this.ServerUrl,
            "i:" + this.IntervalInSeconds,
            string.IsNullOrEmpty(this.Token) ? null : "t:" + this.Token,
            string.IsNullOrEmpty(this.ConnectionString) ? null : "c:" + this.ConnectionString,
        });
    }
}
