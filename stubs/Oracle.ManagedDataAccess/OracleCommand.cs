// Stand-in for Oracle.ManagedDataAccess.Client.OracleCommand on PostgreSQL: runs its text as given through Npgsql on
// the connection's NpgsqlConnection; Npgsql reads Oracle's :name placeholders itself, and the parameters are bound by
// name (whatever BindByName says). Oracle converts a value to the type it is compared with (an int with a varchar
// column, a number LIKE'd), so each value goes as text of unknown type and PostgreSQL infers its type from the SQL.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Npgsql;
using NpgsqlTypes;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();
        private NpgsqlCommand inner;

        /// <summary>
        /// Binds parameters by name instead of by position.
        /// </summary>
        public bool BindByName { get; set; }

        public override string CommandText { get; set; }
        /// <summary>
        /// Defaults to 30 seconds here, and Npgsql applies it; ODP.NET's default is 0, no limit.
        /// </summary>
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection => parameters;
        protected override DbTransaction DbTransaction { get; set; }

        /// <summary>
        /// Does nothing here; ODP.NET's Cancel stops a command that is running on the connection.
        /// </summary>
        public override void Cancel()
        { }

        public override void Prepare()
        { }

        protected override DbParameter CreateDbParameter() => new OracleParameter();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ToNpgsql().ExecuteReader(behavior);

        public override int ExecuteNonQuery() => ToNpgsql().ExecuteNonQuery();

        public override object ExecuteScalar() => ToNpgsql().ExecuteScalar();

        private NpgsqlCommand ToNpgsql()
        {
            inner?.Dispose();
            inner = new NpgsqlCommand(CommandText, ((OracleConnection)DbConnection).Inner) { CommandTimeout = CommandTimeout };
            // Each parameter goes in as input only, so an Output or ReturnValue parameter keeps
            // its Value after execution, unlike ODP.NET, which fills it in.
            foreach (DbParameter parameter in parameters)
            {
                var value = parameter.Value == null || parameter.Value is DBNull ? (object)DBNull.Value : Convert.ToString(parameter.Value, CultureInfo.InvariantCulture);
                inner.Parameters.Add(new NpgsqlParameter(parameter.ParameterName, NpgsqlDbType.Unknown) { Value = value });
            }
            return inner;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner?.Dispose();
            base.Dispose(disposing);
        }

        private sealed class OracleParameterCollection : DbParameterCollection
        {
            private readonly List<DbParameter> items = new List<DbParameter>();

            public override int Count => items.Count;
            public override object SyncRoot => items;

            public override int Add(object value)
            {
                items.Add((DbParameter)value);
                return items.Count - 1;
            }

            public override void AddRange(Array values)
            {
                foreach (var value in values)
                    Add(value);
            }

            public override void Clear() => items.Clear();
            public override bool Contains(object value) => items.Contains((DbParameter)value);
            public override bool Contains(string value) => IndexOf(value) >= 0;
            public override void CopyTo(Array array, int index) => ((System.Collections.ICollection)items).CopyTo(array, index);
            public override System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();
            public override int IndexOf(object value) => items.IndexOf((DbParameter)value);
            public override int IndexOf(string parameterName) => items.FindIndex(p => p.ParameterName == parameterName);
            public override void Insert(int index, object value) => items.Insert(index, (DbParameter)value);
            public override void Remove(object value) => items.Remove((DbParameter)value);
            public override void RemoveAt(int index) => items.RemoveAt(index);
            public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOf(parameterName));
            protected override DbParameter GetParameter(int index) => items[index];
            protected override DbParameter GetParameter(string parameterName) => items[IndexOf(parameterName)];
            protected override void SetParameter(int index, DbParameter value) => items[index] = value;
            protected override void SetParameter(string parameterName, DbParameter value) => items[IndexOf(parameterName)] = value;
        }
    }
}
