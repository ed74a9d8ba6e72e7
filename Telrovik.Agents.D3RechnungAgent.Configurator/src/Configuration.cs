/*
 * Holds the four settings values that ConfigurationLoader fills in from an XML settings file.
 */
namespace Telrovik.Agents.D3RechnungAgent.Configurator
{
    internal class Configuration
    {
        public string ServerUrl { get; set; }
        public int IntervalInSeconds { get; set; }
        public string Token { get; set; }
        public string ConnectionString { get; set; }
    }
}
