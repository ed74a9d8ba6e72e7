using System.Data.Common;
using System.Data.SqlClient;
using Telrovik.Utils.Database;

namespace Telrovik.Agents.D3RechnungAgent
{
	/// <summary>
	/// Opens connections to the d.3 database (SQL Server).
	/// </summary>
	internal class SqlDbConnectionFactory : IDbConnectionFactory
	{
		private readonly string connectionString;

		public SqlDbConnectionFactory(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public DbConnection GetConnection()
		{
			var connection = new SqlConnection(connectionString);
			connection.Open();
			return connection;
		}
	}
}
