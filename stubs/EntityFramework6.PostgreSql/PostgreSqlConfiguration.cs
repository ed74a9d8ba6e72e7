// Stand-in for an Entity Framework 6 provider for PostgreSQL (in place of SQL Server's EntityFramework.SqlServer):
// code-based registration, for programs that set their configuration in code instead of app.config.
using System.Data.Entity;
using Npgsql;

namespace EntityFramework6.PostgreSql
{
    public class PostgreSqlConfiguration : DbConfiguration
    {
        public PostgreSqlConfiguration()
        {
            SetProviderServices(PostgreSqlProviderServices.ProviderInvariantName, PostgreSqlProviderServices.Instance);
            SetProviderFactory(PostgreSqlProviderServices.ProviderInvariantName, NpgsqlFactory.Instance);
        }

        /// <param name="baseConnectionString">Connection string for contexts that find no connection string of their name.</param>
        public PostgreSqlConfiguration(string baseConnectionString) : this()
        {
            SetDefaultConnectionFactory(new PostgreSqlConnectionFactory(baseConnectionString));
        }
    }
}
