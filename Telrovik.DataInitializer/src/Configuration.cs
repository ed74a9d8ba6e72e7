/*
 * Picks the Entity Framework default connection factory once, when this DbConfiguration is
 * constructed. A target string set earlier through SetSQLConnectionString gets a factory that
 * connects to that string. Otherwise, if the application's config file declares no connection
 * strings, LocalDB is used, and in all other cases the SQL Server factory. Because the constructor
 * reads the static string only once, SetSQLConnectionString must run before EF first creates this
 * configuration.
 */
using System;
using System.Data.Entity.Infrastructure;

namespace Telrovik.DataInitializer
{
    class Configuration : System.Data.Entity.DbConfiguration
    {
        /// <summary>
        /// Null or empty selects one of the two config-based factories.
        /// </summary>
        private static string sqlConnectionString;

        public Configuration()
        {
            if (!String.IsNullOrEmpty(sqlConnectionString))
            {
                SetDefaultConnectionFactory(new MigrationSqlConnectionFactory());
            }
            else if (HasNoConnectionString())
            {
                SetDefaultConnectionFactory(new LocalDbConnectionFactory("mssqllocaldb"));
            }
            else
            {
                SetDefaultConnectionFactory(new SqlConnectionFactory());
            }
        }

        private bool HasNoConnectionString()
        {
            foreach (object connectionString in System.Configuration.ConfigurationManager.ConnectionStrings)
            {
                // IsPresent is true only for entries written in this application's own config
                // file, so inherited machine-level entries don't count.
                if (((System.Configuration.ConnectionStringSettings)connectionString).ElementInformation.IsPresent)
                {
                    return false;
                }
            }
            return true;
        }

        public static void SetSQLConnectionString(string connectionString)
        {
            sqlConnectionString = connectionString;
        }

        class MigrationSqlConnectionFactory : IDbConnectionFactory
        {
            public System.Data.Common.DbConnection CreateConnection(string nameOrConnectionString)
            {
                // Ignores the name or string EF passes in and always connects to the target stored
                // through SetSQLConnectionString.
                // The ADO.NET provider comes from the application setting ProviderName, SQL Server
                // where none is set.
                var connection = System.Data.Common.DbProviderFactories.GetFactory(System.Configuration.ConfigurationManager.AppSettings["ProviderName"] ?? "System.Data.SqlClient").CreateConnection();
                connection.ConnectionString = sqlConnectionString;
                return connection;
            }
        }
    }
}
