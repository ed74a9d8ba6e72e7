// Stand-in for Z.EntityFramework.Plus (EF6): reads the SQL, parameters and mapped tables of a LINQ to
// Entities query, so that batch statements can name the rows it selects.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Reflection;

namespace Z.EntityFramework.Plus
{
    internal class BatchQuery
    {
        internal class Table
        {
            public string Name;
            /// <summary>Quoted column per mapped property name.</summary>
            public IDictionary<string, string> Columns = new Dictionary<string, string>();
        }

        private readonly ObjectContext context;
        private readonly string sql;
        private readonly string[] keyNames;
        private readonly DbCommandBuilder commandBuilder;
        private readonly List<DbParameter> parameters = new List<DbParameter>();

        public BatchQuery(IQueryable query, Type entityType)
        {
            var objectQuery = GetObjectQuery(query);
            context = objectQuery.Context;
            sql = objectQuery.ToTraceString();

            var connection = ((EntityConnection)context.Connection).StoreConnection;
            commandBuilder = DbProviderFactories.GetFactory(connection).CreateCommandBuilder();
            foreach (var p in objectQuery.Parameters)
                AddParameter(p.Name, p.Value);

            var workspace = context.MetadataWorkspace;
            var oType = workspace.GetItem<EntityType>(ObjectContext.GetObjectType(entityType).FullName, DataSpace.OSpace);
            var cType = (EntityType)workspace.GetEdmSpaceType(oType);
            keyNames = cType.KeyMembers.Select(k => k.Name).ToArray();
            Tables = GetTables(workspace, cType).ToArray();
        }

        /// <summary>
        /// The tables that hold the entity type's properties, the type's own first, then those of
        /// its base types.
        /// </summary>
        public IEnumerable<Table> Tables { get; }

        /// <summary>
        /// SQL condition that is true for the rows of the table that the query selects.
        /// </summary>
        public string MatchCondition(Table table)
        {
            // In this stub, rows are matched through an EXISTS subquery on the key columns, while
            // the library's own statements join the table to the query on those keys.
            return "EXISTS (SELECT 1 FROM (" + sql + ") AS " + Quote("B") + " WHERE "
                + string.Join(" AND ", keyNames.Select(k => table.Name + "." + table.Columns[k] + " = " + Quote("B") + "." + Quote(k))) + ")";
        }

        public string AddParameter(object value) => "@" + AddParameter("zzz_BatchUpdate_" + parameters.Count, value);

        private string AddParameter(string name, object value)
        {
            var parameter = ((EntityConnection)context.Connection).StoreConnection.CreateCommand().CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            parameters.Add(parameter);
            return name;
        }

        public int Execute(string commandText)
        {
            // Each statement gets its own copies, since a provider parameter belongs to one command.
            var copies = parameters.Select(p =>
            {
                var copy = ((EntityConnection)context.Connection).StoreConnection.CreateCommand().CreateParameter();
                copy.ParameterName = p.ParameterName;
                copy.Value = p.Value;
                return (object)copy;
            }).ToArray();
            return context.ExecuteStoreCommand(commandText, copies);
        }

        private string Quote(string identifier) => commandBuilder.QuoteIdentifier(identifier);

        private IEnumerable<Table> GetTables(MetadataWorkspace workspace, EntityType cType)
        {
            var setMappings = workspace.GetItems<EntityContainerMapping>(DataSpace.CSSpace).SelectMany(m => m.EntitySetMappings).ToArray();
            var tables = new List<Table>();
            for (var type = cType; type != null; type = type.BaseType as EntityType)
            {
                var fragments = setMappings.SelectMany(s => s.EntityTypeMappings)
                    .Where(m => m.EntityType == type || m.IsOfEntityTypes.Contains(type))
                    .SelectMany(m => m.Fragments);
                foreach (var fragment in fragments)
                {
                    var name = string.IsNullOrEmpty(fragment.StoreEntitySet.Schema)
                        ? Quote(fragment.StoreEntitySet.Table)
                        : Quote(fragment.StoreEntitySet.Schema) + "." + Quote(fragment.StoreEntitySet.Table);
                    var table = tables.FirstOrDefault(t => t.Name == name);
                    if (table == null)
                        tables.Add(table = new Table { Name = name });
                    foreach (var mapping in fragment.PropertyMappings.OfType<ScalarPropertyMapping>())
                        table.Columns[mapping.Property.Name] = Quote(mapping.Column.Name);
                }
            }
            return tables.Where(t => keyNames.All(t.Columns.ContainsKey));
        }

        private static ObjectQuery GetObjectQuery(IQueryable query)
        {
            if (query is ObjectQuery objectQuery)
                return objectQuery;

            // A DbQuery<T> keeps its ObjectQuery in the internal query object.
            var internalQuery = query.GetType().GetProperty("InternalQuery", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(query);
            if (internalQuery?.GetType().GetProperty("ObjectQuery")?.GetValue(internalQuery) is ObjectQuery result)
                return result;

            throw new NotSupportedException("Batch operations need a LINQ to Entities query.");
        }
    }
}
