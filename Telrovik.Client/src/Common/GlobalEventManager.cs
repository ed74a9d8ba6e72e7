using System;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Common
{
    /// <summary>
    /// Events of the whole client: another person logged in, the server's information changed.
    /// </summary>
    internal static class GlobalEventManager
    {
        public static event EventHandler<LoginPersonDto> UserChanged;

        public static event EventHandler<ServerInfo> ServerInfoChanged;

        public static void OnUserChanged(LoginPersonDto person) => UserChanged?.Invoke(null, person);

        /// <summary>
        /// Reads the server's information again, e.g. its licensed modules, and tells the listeners.
        /// </summary>
        public static void OnServerInfoChanged()
        {
            ServerInfo serverInfo = Service.Instance.Client.GetServerInfo();
            GlobalResources.LicensedModules = serverInfo.LicensedModules;
            ServerInfoChanged?.Invoke(null, serverInfo);
        }
    }
}
