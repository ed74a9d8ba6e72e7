using System.Configuration;
using System.IO;
using Telrovik.Client.Common;

namespace Telrovik.Client.Settings
{
    /// <summary>
    /// Takes over the user's settings of the previously installed version.
    /// </summary>
    internal static class SettingsUpgrader
    {
        public static void Upgrade()
        {
            Properties.Settings.Default.Upgrade();
            Properties.Settings.Default.Save();
            // The roaming configuration folder marks this version's settings as taken over; the
            // start runs this only while it is missing.
            Directory.CreateDirectory(GlobalResources.GetConfigurationDirectoryPath(ConfigurationUserLevel.PerUserRoaming));
        }
    }
}
