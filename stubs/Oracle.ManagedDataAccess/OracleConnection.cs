// Stand-in for Oracle.ManagedDataAccess.Client.OracleConnection: keeps the connection string and state,
// but has no Oracle wire protocol, so opening a connection fails with a clear message.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnection : DbConnection
    {
        private ConnectionState state = ConnectionState.Closed;

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }

        public override string Database => string.Empty;

        public override string DataSource => new DbConnectionStringBuilder { ConnectionString = ConnectionString ?? string.Empty }.TryGetValue("Data Source", out var dataSource) ? (string)dataSource : string.Empty;

        public override string ServerVersion => throw new InvalidOperationException("Die Verbindung ist nicht geöffnet.");

        public override ConnectionState State => state;

        public override void Open()
        {
            throw new NotSupportedException($"Oracle-Datenbanken ({DataSource}) können mit diesem Build nicht geöffnet werden: der Oracle-Treiber ist nur als Platzhalter vorhanden.");
        }

        public override void Close()
        {
            state = ConnectionState.Closed;
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new InvalidOperationException("Die Verbindung ist nicht geöffnet.");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new InvalidOperationException("Die Verbindung ist nicht geöffnet.");
        }

        protected override DbCommand CreateDbCommand() => new OracleCommand { Connection = this };
    }
}
