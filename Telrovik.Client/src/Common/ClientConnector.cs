using Telrovik.Client.ServiceClient;
using Telrovik.Client.Settings;

namespace Telrovik.Client.Common
{
    /// <summary>
    /// Connects the client to the server of its settings.
    /// </summary>
    internal static class ClientConnector
    {
        /// <summary>
        /// Uses the server address and login saved in the user's settings for the service.
        /// </summary>
        public static void RegisterDefault()
        {
            Service.Instance.Connect(AuthenticationProvider.Instance.Data);
        }
    }
}
