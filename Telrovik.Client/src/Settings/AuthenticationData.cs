using System.Security;

namespace Telrovik.Client.Settings
{
    /// <summary>
    /// Where and how the client logs in to the server.
    /// </summary>
    internal sealed class AuthenticationData
    {
        public string URL { get; set; }

        public AuthenticationMode Mode { get; set; }

        public string User { get; set; }

        public SecureString Password { get; set; }
    }
}
