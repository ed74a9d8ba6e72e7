// Stand-in for an Entity Framework 6 provider for PostgreSQL (in place of SQL Server's EntityFramework.SqlServer):
// the provider services EF looks up by the invariant name "Npgsql"; commands and connections are Npgsql's.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.Entity.Migrations.Sql;
using Npgsql;

namespace EntityFramework6.PostgreSql
{
    public sealed class PostgreSqlProviderServices : DbProviderServices
    {
        public const string ProviderInvariantName = "Npgsql";

        public static PostgreSqlProviderServices Instance { get; } = new PostgreSqlProviderServices();

        private static readonly Lazy<PostgreSqlProviderManifest> Manifest = new Lazy<PostgreSqlProviderManifest>(() => new PostgreSqlProviderManifest());

        private PostgreSqlProviderServices()
        {
            DbInterception.Add(new SqlServerDialectInterceptor());
            AddDependencyResolver(new SingletonDependencyResolver<Func<MigrationSqlGenerator>>(
                () => new PostgreSqlMigrationSqlGenerator(), ProviderInvariantName));
            AddDependencyResolver(new SingletonDependencyResolver<TableExistenceChecker>(
                new PostgreSqlTableExistenceChecker(), ProviderInvariantName));
            AddDependencyResolver(new SingletonDependencyResolver<DbProviderFactory>(
                NpgsqlFactory.Instance, ProviderInvariantName));
            AddDependencyResolver(new SingletonDependencyResolver<IProviderInvariantName>(
                new InvariantName(), key => key is NpgsqlFactory));
        }

        private sealed class InvariantName : IProviderInvariantName
        {
            public string Name => ProviderInvariantName;
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var generator = new SqlGenerator(providerManifest, !(commandTree is DbQueryCommandTree));
            var command = new NpgsqlCommand(generator.Generate(commandTree));
            if (commandTree is DbQueryCommandTree || commandTree is DbFunctionCommandTree)
            {
                foreach (var parameter in commandTree.Parameters)
                    command.Parameters.Add(SqlGenerator.CreateParameter(parameter.Key, parameter.Value, null));
            }
            foreach (var parameter in generator.Parameters)
                command.Parameters.Add(parameter);
            return CreateCommandDefinition(command);
        }

        /// <summary>
        /// The token is a fixed value, and the connection is never opened or asked for its version.
        /// SQL Server's provider opens the connection and picks its token from the server version.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) => PostgreSqlProviderManifest.Token;

        /// <summary>
        /// manifestToken is ignored, and every token gets the one lazily built manifest. SQL
        /// Server's provider builds its manifest from the token it is given.
        /// </summary>
        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => Manifest.Value;

        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value)
        {
            parameter.Value = value ?? DBNull.Value;
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var name = new NpgsqlConnectionStringBuilder(connection.ConnectionString).Database;
            using (var admin = OpenAdminConnection(connection))
            using (var command = new NpgsqlCommand("SELECT COUNT(*) FROM pg_database WHERE datname = @name", admin))
            {
                command.Parameters.AddWithValue("name", name);
                if (commandTimeout.HasValue)
                    command.CommandTimeout = commandTimeout.Value;
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var builder = new NpgsqlConnectionStringBuilder(connection.ConnectionString);
            var sql = "CREATE DATABASE " + SqlGenerator.Quote(builder.Database);
            if (!string.IsNullOrEmpty(builder.EntityTemplateDatabase))
                sql += " TEMPLATE " + SqlGenerator.Quote(builder.EntityTemplateDatabase);
            Execute(connection, sql, commandTimeout);
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var name = new NpgsqlConnectionStringBuilder(connection.ConnectionString).Database;
            if (connection.State == ConnectionState.Open)
                connection.Close();
            NpgsqlConnection.ClearPool((NpgsqlConnection)connection);
            Execute(connection, "DROP DATABASE " + SqlGenerator.Quote(name), commandTimeout);
        }

        private static void Execute(DbConnection connection, string sql, int? commandTimeout)
        {
            using (var admin = OpenAdminConnection(connection))
            using (var command = new NpgsqlCommand(sql, admin))
            {
                if (commandTimeout.HasValue)
                    command.CommandTimeout = commandTimeout.Value;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A connection to the server's admin database (EF Admin Database, else "postgres"), with the
        /// credentials of the given connection.
        /// </summary>
        private static NpgsqlConnection OpenAdminConnection(DbConnection connection)
        {
            var npgsqlConnection = (NpgsqlConnection)connection;
            var builder = new NpgsqlConnectionStringBuilder(npgsqlConnection.ConnectionString);
            builder.Database = string.IsNullOrEmpty(builder.EntityAdminDatabase) ? "postgres" : builder.EntityAdminDatabase;
            builder.Pooling = false;
            var admin = npgsqlConnection.CloneWith(builder.ToString());
            admin.Open();
            return admin;
        }
    }
}
