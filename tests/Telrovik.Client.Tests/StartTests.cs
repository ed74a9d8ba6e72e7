// Client tests, start of the client (010_telroVikClient): the first-run check of App.OnStartup
// and the take-over of the previous version's settings that it starts. No WPF type is touched.
using System.Configuration;
using System.IO;
using Telrovik.Client.Common;
using Telrovik.Client.Settings;
using Xunit;

namespace Telrovik.Tests.Client
{
    public class StartTests
    {
        // App.OnStartup: a first run is a missing roaming configuration folder; SettingsUpgrader
        // then runs, and the next start is no first run.
        private static bool IsFirstRun() =>
            !Directory.Exists(GlobalResources.GetConfigurationDirectoryPath(ConfigurationUserLevel.PerUserRoaming));

        [Fact]
        public void FirstRunIsSeenUntilTheSettingsAreTakenOver()
        {
            string folder = GlobalResources.GetConfigurationDirectoryPath(ConfigurationUserLevel.PerUserRoaming);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);

            Assert.True(IsFirstRun());
            Assert.True(IsFirstRun()); // asking did not create the folder

            SettingsUpgrader.Upgrade();

            Assert.False(IsFirstRun());
        }
    }
}
