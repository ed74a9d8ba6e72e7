// Stand-in for Oracle.ManagedDataAccess.Client.OracleConnection on PostgreSQL: the connection string is an Npgsql
// one (Host=...;Database=...;Username=...;Password=...) and the connection hands on to an NpgsqlConnection.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner;

        public OracleConnection(string connectionString)
        {
            Inner = new NpgsqlConnection(connectionString);
        }

        public override string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }

        public override string Database => Inner.Database;

        public override string DataSource => Inner.DataSource;

        /// <summary>
        /// The PostgreSQL server's version here, not an Oracle one.
        /// </summary>
        public override string ServerVersion => Inner.ServerVersion;

        public override ConnectionState State => Inner.State;

        public override void Open() => Inner.Open();

        public override void Close() => Inner.Close();

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        /// <summary>
        /// Gives an NpgsqlTransaction here, not ODP.NET's OracleTransaction.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);

        protected override DbCommand CreateDbCommand() => new OracleCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
