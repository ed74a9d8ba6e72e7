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
        }
    }
}
