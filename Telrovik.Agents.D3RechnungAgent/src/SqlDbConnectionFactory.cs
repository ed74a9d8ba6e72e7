using System.Configuration;
using System.Data.Common;
using Telrovik.Utils.Database;

namespace Telrovik.Agents.D3RechnungAgent
{
	/// <summary>
	/// Opens connections to the d.3 database through the ADO.NET provider named by the application
	/// setting ProviderName, SQL Server where none is set.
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
			var connection = DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["ProviderName"] ?? "System.Data.SqlClient").CreateConnection();
			connection.ConnectionString = connectionString;
			connection.Open();
			return connection;
		}
	}
}
