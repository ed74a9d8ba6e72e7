using System.Data.Common;

namespace Telrovik.Utils.Database
{
    public interface IDbConnectionFactory
    {
        /// <summary>
        /// A new, opened connection; the caller disposes it.
        /// </summary>
        DbConnection GetConnection();
    }
}
