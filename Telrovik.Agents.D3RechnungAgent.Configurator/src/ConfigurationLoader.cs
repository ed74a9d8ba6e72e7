/*
 * Reads an XML settings file into a Configuration. LoadConfiguration loads the document and finds
 * the agent's user settings section. For each child element it passes the name attribute and the
 * text of the value child to SetValue. SetValue copies known names onto the matching properties
 * and ignores any other name. The file is read again on every call.
 */
using System.Xml;

namespace Telrovik.Agents.D3RechnungAgent.Configurator
{
    internal static class ConfigurationLoader
    {
        public static Configuration LoadConfiguration(string filePath)
        {
            var configuration = new Configuration();

            var xmlDocument = new XmlDocument();
            xmlDocument.Load(filePath);

            var userSettingsNode = xmlDocument.SelectSingleNode("configuration/userSettings/Telrovik.Agents.D3RechnungAgent.Properties.Settings");
            // If the file has no such section, the result is a Configuration with all default
            // values rather than an error.
            if (userSettingsNode == null)
            {
                return configuration;
            }

            // Elements that lack a name attribute or a value child are skipped.
            foreach (XmlElement userSettingNode in userSettingsNode.SelectNodes("*"))
            {
                var settingsNameAttribute = userSettingNode.Attributes["name"];
                if (settingsNameAttribute != null)
                {
                    var settingsName = settingsNameAttribute.Value;

                    var settingsValueNode = userSettingNode.SelectSingleNode("value");
                    if (settingsValueNode != null)
                    {
                        SetValue(configuration, settingsName, settingsValueNode.InnerText);
                    }
                }
            }

            return configuration;
        }

        private static void SetValue(Configuration configuration, string settingsName, string settingsValue)
        {
            switch (settingsName)
            {
                case "ServerUrl":
                    configuration.ServerUrl = settingsValue;
                    break;

                case "IntervalInSeconds":
                    // int.Parse throws on text that is not a number, so one bad interval value
                    // stops the whole load.
                    configuration.IntervalInSeconds = int.Parse(settingsValue);
                    break;

                case "Token":
                    configuration.Token = settingsValue;
                    break;

                case "ConnectionString":
                    configuration.ConnectionString = settingsValue;
                    break;
            }
        }
    }
}
