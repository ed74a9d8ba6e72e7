// Stand-in for SQL Server's ADO.NET provider on PostgreSQL, for programs that send SQL Server's SQL through plain
// ADO.NET (the d.3 agent Telrovik.Agents.D3RechnungAgent reads its d.3 database so). Registered in a program's config under system.data
// DbProviderFactories; its connections hand on to Npgsql. A command takes SQL Server's parameters (SqlParameter); before
// it runs, its text goes through SqlServerDialectInterceptor.Translate (as Entity Framework's commands do) and its
// parameters are handed to Npgsql by name and value.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Npgsql;

namespace EntityFramework6.PostgreSql
{
    public sealed class SqlServerDialectProviderFactory : DbProviderFactory
    {
        public static readonly SqlServerDialectProviderFactory Instance = new SqlServerDialectProviderFactory();

        /// <summary>
        /// Only connections are made here. CreateCommand, CreateParameter and the other factory
        /// methods keep DbProviderFactory's defaults, which return null, whereas SqlClientFactory
        /// returns SqlClient objects.
        /// </summary>
        public override DbConnection CreateConnection() => new Connection();

        private sealed class Connection : DbConnection
        {
            private readonly NpgsqlConnection inner = new NpgsqlConnection();

            public override string ConnectionString { get => inner.ConnectionString; set => inner.ConnectionString = value; }
            public override string Database => inner.Database;
            public override string DataSource => inner.DataSource;
            public override string ServerVersion => inner.ServerVersion;
            public override ConnectionState State => inner.State;

            protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => inner.BeginTransaction(isolationLevel);
            public override void ChangeDatabase(string databaseName) => inner.ChangeDatabase(databaseName);
            public override void Open() => inner.Open();
            public override void Close() => inner.Close();
            protected override DbCommand CreateDbCommand() => new Command(this, inner.CreateCommand());

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    inner.Dispose();
                base.Dispose(disposing);
            }
        }

        private sealed class Command : DbCommand
        {
            private readonly NpgsqlCommand inner;
            // SQL Server's parameters, as the callers make them.
            private readonly DbParameterCollection parameters = new SqlCommand().Parameters;

            public Command(DbConnection connection, NpgsqlCommand inner)
            {
                DbConnection = connection;
                this.inner = inner;
            }

            public override string CommandText { get; set; }
            public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
            public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
            public override bool DesignTimeVisible { get; set; }
            public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }
            protected override DbConnection DbConnection { get; set; }
            protected override DbParameterCollection DbParameterCollection => parameters;
            protected override DbTransaction DbTransaction { get => inner.Transaction; set => inner.Transaction = (NpgsqlTransaction)value; }

            public override void Cancel() => inner.Cancel();
            public override void Prepare() => Translated().Prepare();
            protected override DbParameter CreateDbParameter() => new SqlParameter();
            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Translated().ExecuteReader(behavior);
            public override int ExecuteNonQuery() => Translated().ExecuteNonQuery();
            public override object ExecuteScalar() => Translated().ExecuteScalar();

            private NpgsqlCommand Translated()
            {
                inner.CommandText = SqlServerDialectInterceptor.Translate(CommandText);
                inner.Parameters.Clear();
                // Only the name and value reach Npgsql, and nothing is copied back. An output
                // parameter therefore keeps its old value, unlike SqlCommand, which fills output
                // and return-value parameters after the call.
                foreach (DbParameter parameter in parameters)
                    inner.Parameters.AddWithValue(parameter.ParameterName, parameter.Value ?? DBNull.Value);
                return inner;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    inner.Dispose();
                base.Dispose(disposing);
            }
        }
    }
}
