// Stand-in for an Entity Framework 6 provider for PostgreSQL (in place of SQL Server's SqlConnectionFactory):
// makes Npgsql connections for contexts that name a database or bring a whole connection string.
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using Npgsql;

namespace EntityFramework6.PostgreSql
{
    public sealed class PostgreSqlConnectionFactory : IDbConnectionFactory
    {
        private readonly string baseConnectionString;

        /// <param name="baseConnectionString">Host, port and credentials; the database comes from the context's name
        /// where this string names none.</param>
        public PostgreSqlConnectionFactory(string baseConnectionString)
        {
            this.baseConnectionString = baseConnectionString;
        }

        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            if (nameOrConnectionString.Contains("="))
                return new NpgsqlConnection(nameOrConnectionString);
            var builder = new NpgsqlConnectionStringBuilder(baseConnectionString);
            if (string.IsNullOrEmpty(builder.Database))
                builder.Database = nameOrConnectionString;
            return new NpgsqlConnection(builder.ToString());
        }
    }
}
