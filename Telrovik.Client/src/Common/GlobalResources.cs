using System.Configuration;
using System.IO;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Shared;

namespace Telrovik.Client.Common
{
    /// <summary>
    /// What the whole client shares: the logged-in person, the licensed modules of the server and
    /// the folders of the user's configuration.
    /// </summary>
    internal static class GlobalResources
    {
        private static LoginPersonDto currentPerson;

        /// <summary>
        /// The logged-in person; setting another person raises <see cref="GlobalEventManager.UserChanged"/>.
        /// </summary>
        public static LoginPersonDto CurrentPerson
        {
            get => currentPerson;
            set
            {
                currentPerson = value;
                GlobalEventManager.OnUserChanged(value);
            }
        }

        /// <summary>
        /// The modules the server's licence covers.
        /// </summary>
        public static LicenseModule LicensedModules { get; set; }

        public static bool IsModuleLicensed(LicenseModule licensedModules, LicenseModule module) => (licensedModules & module) == module;

        /// <summary>
        /// The folder of the user's configuration file of the given level; asking does not create
        /// it, so the start can tell a first run by its absence.
        /// </summary>
        public static string GetConfigurationDirectoryPath(ConfigurationUserLevel userLevel = ConfigurationUserLevel.PerUserRoamingAndLocal) =>
            Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(userLevel).FilePath);

        /// <summary>
        /// A file in the folder of the user's configuration of the given level; the folder is
        /// created for it.
        /// </summary>
        public static string GetConfigurationPath(string fileName, ConfigurationUserLevel userLevel = ConfigurationUserLevel.PerUserRoamingAndLocal) =>
            Path.Combine(Directory.CreateDirectory(GetConfigurationDirectoryPath(userLevel)).FullName, fileName);
    }
}
