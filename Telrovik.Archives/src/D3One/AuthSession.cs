using System;

namespace Telrovik.Archives.D3One
{
    /// <summary>
    /// Login answer of the d.3 one identity provider.
    /// </summary>
    class AuthSession
    {
        public string AuthSessionId { get; set; }

        public DateTime Expire { get; set; }

        public bool IsExpired => Expire <= DateTime.Now;
    }
}
