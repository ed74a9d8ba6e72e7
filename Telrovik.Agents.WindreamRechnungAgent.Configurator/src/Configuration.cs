/*
 * Reads the agent's settings from an XML configuration file into a plain Configuration object.
 * LoadConfiguration finds the userSettings section, walks its child elements and passes each
 * name/value pair to SetValue, which copies recognized names into the matching property. A setting
 * missing from the file leaves its property at its default: null, or 0 for the interval.
 */
using System;
using System.Xml;

namespace Telrovik.Agents.WindreamRechnungAgent.Configurator
{
    /// <summary>
    /// Holds values only and performs no validation, so any string may be null and
    /// IntervalInSeconds is 0 when the setting is absent.
    /// </summary>
    internal class Configuration
    {
        public string ServerUrl { get; set; }
        public int IntervalInSeconds { get; set; }
        public string Token { get; set; }

        public string Domain { get; set; }
        public string ServerName { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
    }    

    static class ConfigurationLoader
    {        
        /// <summary>
        /// Returns an empty Configuration when the settings section is missing. XmlDocument.Load
        /// throws if the file cannot be read or is not well-formed XML.
        /// </summary>
        public static Configuration LoadConfiguration(string filePath)
        {
            var result = new Configuration();

            var doc = new XmlDocument();
            doc.Load(filePath);
            var settingsNode = doc.SelectSingleNode("configuration/userSettings/Telrovik.Agents.WindreamRechnungAgent.Properties.Settings");
            if (settingsNode == null)
            {
                return result;
            }
            // "*" selects only element children, so the cast to XmlElement holds. Elements without
            // a name attribute or without a value child are skipped. If a name occurs twice, the
            // later element overwrites the earlier one.
            foreach (XmlElement settingNode in settingsNode.SelectNodes("*"))
            {
                var settingsName = settingNode.Attributes["name"];
                if (settingsName != null)
                {
                    var settingsNameAsString = settingsName.Value;
                    var settingsValueNode = settingNode.SelectSingleNode("value");
                    if (settingsValueNode != null)
                    {
                        SetValue(result, settingsNameAsString, settingsValueNode.InnerText);
                    }                        
                }
            }
            return result;
        }

        /// <summary>
        /// Names are matched case-sensitively, so "serverurl" falls through to the default branch
        /// like any unknown name.
        /// </summary>
        static void SetValue(Configuration configuration, string settingsName, string settingsValue)
        {
            switch (settingsName)
            {
                case "ServerUrl":
                    configuration.ServerUrl = settingsValue;
                    break;
                case "IntervalInSeconds":
                    // Int32.Parse throws on a non-numeric or out-of-range value such as "30s", and
                    // that aborts the whole load.
                    configuration.IntervalInSeconds = Int32.Parse(settingsValue);
                    break;
                case "Token":
                    configuration.Token = settingsValue;
                    break;
                case "Domain":
                    configuration.Domain = settingsValue;
                    break;
                case "ServerName":
                    configuration.ServerName = settingsValue;
                    break;
                case "User":
                    configuration.User = settingsValue;
                    break;
                case "Password":
                    configuration.Password = settingsValue;
                    break;
                default:
                    // ignore
                    break;
            }
        }
    }
}
