// Stand-in for Oracle.ManagedDataAccess.Client.OracleCommand: holds text, parameters and the binding mode;
// it runs only on an open connection, which the stand-in connection never gives.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

        /// <summary>
        /// Binds parameters by name instead of by position.
        /// </summary>
        public bool BindByName { get; set; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection => parameters;
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel()
        { }

        public override void Prepare()
        { }

        protected override DbParameter CreateDbParameter() => new OracleParameter();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => throw NotOpen();

        public override int ExecuteNonQuery() => throw NotOpen();

        public override object ExecuteScalar() => throw NotOpen();

        private Exception NotOpen() => new InvalidOperationException("Der Befehl braucht eine geöffnete Verbindung.");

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
