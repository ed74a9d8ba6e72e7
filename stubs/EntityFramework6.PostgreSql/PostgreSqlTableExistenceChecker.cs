// Stand-in for an Entity Framework 6 provider for PostgreSQL (in place of SQL Server's EntityFramework.SqlServer):
// tells EF's initializers whether any of the model's tables is already in the database.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace EntityFramework6.PostgreSql
{
    internal sealed class PostgreSqlTableExistenceChecker : TableExistenceChecker
    {
        public override bool AnyModelTableExistsInDatabase(ObjectContext context, DbConnection connection, IEnumerable<EntitySet> modelTables, string edmMetadataContextTableName)
        {
            var wanted = new HashSet<string>(modelTables.Select(t => (t.Schema ?? "dbo") + "." + GetTableName(t)));
            var opened = false;
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
                opened = true;
            }
            try
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT table_schema, table_name FROM information_schema.tables WHERE table_type = 'BASE TABLE'";
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var schema = reader.GetString(0);
                            var table = reader.GetString(1);
                            if (wanted.Contains(schema + "." + table) || table == edmMetadataContextTableName)
                                return true;
                        }
                    }
                }
                return false;
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }
    }
}
