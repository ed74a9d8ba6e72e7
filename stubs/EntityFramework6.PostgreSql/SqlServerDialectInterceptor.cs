// Stand-in for an Entity Framework 6 provider for PostgreSQL: the project sends some raw SQL in SQL Server's dialect
// (Telrovik.DataAccessLayer DbContextExtensions: INSERT ... SELECT and UPDATE ... FROM ... INNER JOIN). This interceptor turns those
// forms into PostgreSQL's before Npgsql runs them: [name] becomes "name", a bare table name after INSERT INTO is
// quoted, the joined UPDATE becomes UPDATE "t" AS A SET ... FROM (...) B WHERE <join> [AND <condition>], and
// SELECT TOP n ... becomes SELECT ... LIMIT n. SqlServerDialectProviderFactory applies the same to plain ADO.NET.
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Text.RegularExpressions;
using Npgsql;

namespace EntityFramework6.PostgreSql
{
    public sealed class SqlServerDialectInterceptor : IDbCommandInterceptor
    {
        // A string literal is matched first and kept, so brackets inside literals stay as they are.
        private static readonly Regex Brackets = new Regex(@"('(?:[^']|'')*')|\[([^\]]+)\]");
        private static readonly Regex InsertInto = new Regex(@"^INSERT INTO (\w+) \(");
        private static readonly Regex JoinedUpdate = new Regex(
            @"^UPDATE A\s+SET (?<set>.*?)\s+FROM (?<table>\w+) A\s+INNER JOIN \((?<source>.*)\) B\s+ON (?<on>.*?)(?:\s+WHERE (?<where>.*))?$",
            RegexOptions.Singleline);
        private static readonly Regex SelectTop = new Regex(@"^SELECT TOP (\d+) (?<rest>.*)$", RegexOptions.Singleline);

        public static string Translate(string sql)
        {
            sql = Brackets.Replace(sql, m => m.Groups[1].Success ? m.Value : "\"" + m.Groups[2].Value + "\"");
            sql = InsertInto.Replace(sql, "INSERT INTO \"$1\" (");
            sql = SelectTop.Replace(sql, "SELECT ${rest} LIMIT $1");
            var update = JoinedUpdate.Match(sql);
            if (update.Success)
            {
                // PostgreSQL names the target table once and takes no table alias on the columns it sets.
                sql = "UPDATE \"" + update.Groups["table"].Value + "\" AS A\nSET " + update.Groups["set"].Value.Replace("A.\"", "\"")
                      + "\nFROM (" + update.Groups["source"].Value + ") B\nWHERE " + update.Groups["on"].Value
                      + (update.Groups["where"].Success ? "\nAND " + update.Groups["where"].Value.Replace("\"A\".", "A.") : "");
            }
            return sql;
        }

        private static void Apply(DbCommand command)
        {
            if (command is NpgsqlCommand && command.CommandText != null)
                command.CommandText = Translate(command.CommandText);
        }

        public void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext) => Apply(command);

        public void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext) => Apply(command);

        public void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext) => Apply(command);

        public void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> interceptionContext) { }

        public void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext) { }

        public void ScalarExecuted(DbCommand command, DbCommandInterceptionContext<object> interceptionContext) { }
    }
}
