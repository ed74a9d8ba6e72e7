/*
 * A security exception with a fixed message that refuses writes while the user is signed in as
 * another user.
 */
namespace Telrovik.Repository.Exceptions
{
    using System.Security;

    [System.Serializable]
    public class RedirectedUserCannotWriteException : SecurityException
    {
        public RedirectedUserCannotWriteException()
            : base("Während Sie als anderer Nutzer angemeldet sind, können sie keine Schreibvorgänge durchführen.") { }
    }
}
