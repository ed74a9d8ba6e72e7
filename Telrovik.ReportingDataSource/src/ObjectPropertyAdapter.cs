/*
 * Loads an object graph into the tables of an existing DataSet. Fill finds the base table by name
 * and calls FillTable, which infers the element type and builds one value function per column from
 * FastMember member lookups. It then loads each item as a row keyed by its Id and recurses into
 * child tables for nested objects and collections. Rows of tables with self-referencing columns
 * record their original Id and __TypeName in dictionaries kept on the instance.
 * UpdateSelfReferences reads those dictionaries after filling ends and turns the stored original
 * ids into loaded row ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FastMember;
using Telrovik.Utils;

namespace Telrovik.ReportingDataSource {

    public class ObjectPropertyAdapter : IDataAdapter {

        protected readonly IEnumerable source;
        protected readonly Type baseType;
        protected readonly string baseTableName;

        /// <summary>
        /// Tables that FillTable marked for the id rewrite done by UpdateSelfReferences.
        /// </summary>
        private readonly ICollection<DataTable> selfReferencingTables = new HashSet<DataTable>();
        /// <summary>
        /// Maps table, original Id value and __TypeName to the row id used in that table; Add
        /// throws on a repeated key.
        /// </summary>
        private readonly IDictionary<(DataTable Table, int Id, string Type), int> idDictionary = new Dictionary<(DataTable, int, string), int>();
        /// <summary>
        /// Maps table and loaded row id back to that row's __TypeName, so references resolve within
        /// the same type.
        /// </summary>
        private readonly IDictionary<(DataTable Table, int Id), string> typeDictionary = new Dictionary<(DataTable, int), string>();

        public ObjectPropertyAdapter(Type baseType, string baseTableName, IEnumerable source) {
            this.baseTableName = baseTableName;
            this.baseType = baseType;
            this.source = source;
        }

        public ObjectPropertyAdapter(Type baseType, IEnumerable source) : this(baseType, baseType.Name, source) { }

        internal ObjectPropertyAdapter(TableMetadata baseTableMetadata, IEnumerable source)
            : this(baseTableMetadata.BaseType, baseTableMetadata.Name, source) { }

        public MissingMappingAction MissingMappingAction {
            get => MissingMappingAction.Ignore;
            set => throw new ArgumentException("Setting the MissingMappingAction is not supported.");
        }

        public MissingSchemaAction MissingSchemaAction {
            get => MissingSchemaAction.Ignore;
            set => throw new ArgumentException("Setting the MissingSchemaAction is not supported.");
        }

        public ITableMappingCollection TableMappings { get => null; }

        /// <summary>
        /// Expects the DataSet to already hold the named table with its columns, keys and
        /// relations. The count includes items loaded through child relations, but not objects
        /// loaded through Id columns, whose FillTable result is discarded.
        /// </summary>
        public int Fill(DataSet dataSet) {
            var baseTable = dataSet.Tables[baseTableName];
            var count = FillTable(baseTable, source);
            // Runs last because a referenced row can be loaded after the row that references it.
            UpdateSelfReferences();
            return count;
        }

        public DataTable[] FillSchema(DataSet dataSet, SchemaType schemaType) {
            throw new NotImplementedException();
        }

        public IDataParameter[] GetFillParameters() {
            throw new NotImplementedException();
        }

        public int Update(DataSet dataSet) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Loads the items of source into table and returns how many were loaded here and in child
        /// relations. parentRow and childColumn come from the calling level. parentRowIsParent is
        /// false for the AllParents property, which stops ParentId and childColumn from copying the
        /// parent's Id.
        /// </summary>
        private int FillTable(DataTable table, IEnumerable source, DataRow parentRow = null, DataColumn childColumn = null, bool parentRowIsParent = true) {
            Type type = null;
            if (source is IQueryable queryable) {
                type = queryable.ElementType;
            }
            else {
                var sourceType = source.GetType();
                if (sourceType.IsGenericType) {
                    var genericTypes = sourceType.GetInterfaces()
                        .Where(i => i.IsGenericType)
                        .Select(i => new { Interface = i, GenericInterface = i.GetGenericTypeDefinition() });
                    // IGrouping<,> is checked first so its element argument is used rather than
                    // the key; SingleOrDefault throws if the type implements two constructions of
                    // the same interface.
                    var groupingType = genericTypes.SingleOrDefault(i => i.GenericInterface == typeof(IGrouping<,>));
                    var enumerableType = genericTypes.SingleOrDefault(i => i.GenericInterface == typeof(IEnumerable<>));

                    if (groupingType != null) {
                        type = groupingType.Interface.GenericTypeArguments[1];
                    }
                    else if (enumerableType != null) {
                        type = enumerableType.Interface.GenericTypeArguments[0];
                    }
                }
                // When no element type was found, as for the object arrays built further down, the
                // runtime type of the first non-null item is used.
                for (var sourceEnumerator = source.GetEnumerator(); type == null && sourceEnumerator.MoveNext();) {
                    type = sourceEnumerator.Current?.GetType();
                }
            }
            // An empty or all-null source without a static element type loads nothing.
            if (type == null)
                return 0;

            var isUnionType = type.Assembly.GetName().Name == "TelrovikUtilsAnonymousTypes" &&
                              type.Implements<UnionType>();

            var accessor = TypeAccessor.Create(type);

            // Lazy query over the single child column of each parent relation, minus primary key
            // columns; Single requires single-column relations, and the query re-runs on each
            // Contains.
            var foreignKeys = from r in table.ParentRelations.OfType<DataRelation>()
                              select r.ChildColumns.Single() into c
                              where !table.PrimaryKey.Contains(c)
                              select c;

            // Needs both a column marked with the SelfReferencingId extended property and a
            // __TypeName member.
            var hasSelfReferencing = table.Columns.OfType<DataColumn>().Any(c => c.ExtendedProperties.ContainsKey("SelfReferencingId")) &&
                                     accessor.GetMembers().Any(m => m.Name == "__TypeName");
            if (hasSelfReferencing) {
                selfReferencingTables.Add(table);
            }
            Func<object, int> getId = e => (int)accessor[e, "Id"];
            // Without a usable Id the next sequential number is used: a table holding 3 rows gives
            // 4.
            if (isUnionType || !accessor.GetMembers().Any(m => m.Name == "Id")) {
                getId = e => table.Rows.Count + 1;
            }

            var rowsFilled = 0;
            var data = new object[table.Columns.Count];
            var columnMapping = new Func<object, object>[table.Columns.Count];
            var i = 0;

            foreach (var column in table.Columns.Cast<DataColumn>()) {
                // Child rows take the parent's Id in ParentId and in the relation column.
                if (parentRow != null && parentRowIsParent) {
                    if (column.ColumnName == "ParentId" || column == childColumn) {
                        columnMapping[i] = e => parentRow["Id"];
                        i++;
                        continue;
                    }
                }

                // A column XId with a child relation named {table}_X holds a nested object's Id.
                // For table Order, column CustomerId and relation Order_Customer, the Customer
                // property is loaded into the relation's child table and its Id is stored.
                if (column.ColumnName.EndsWith("Id") && table.ChildRelations.Contains($"{table.TableName}_{column.ColumnName.Substring(0, column.ColumnName.Length - 2)}")) {
                    var relation = table.ChildRelations[$"{table.TableName}_{column.ColumnName.Substring(0, column.ColumnName.Length - 2)}"];
                    var propertyName = relation.RelationName.Substring(relation.RelationName.LastIndexOf("_") + 1);

                    columnMapping[i] = (e) => {
                        var value = accessor[e, propertyName];
                        if (value == null) {
                            return null;
                        }
                        FillTable(relation.ChildTable, new[] { value });
                        return value.GetType().GetProperty("Id").GetValue(value);
                    };
                }
                else if (!foreignKeys.Contains(column)) {
                    if (column.ColumnName == "Id") {
                        columnMapping[i] = e => {
                            var value = getId(e);
                            // An Id of 0 becomes the current row count, e.g. 5 when 5 rows exist,
                            // the same rule the lookup below uses.
                            return value != 0 ? value : table.Rows.Count;
                        };
                    }
                    else {
                        columnMapping[i] = e => accessor[e, column.ColumnName];
                    }
                }
                else if (column == childColumn) {
                    // Reached for childColumn only when parentRowIsParent is false, as for
                    // AllParents. It copies the parent row's column from the relation
                    // {parentTable}_{suffix after the last underscore}; without that relation the
                    // mapping stays null.
                    var relIndex = column.Table.ParentRelations.IndexOf($"{parentRow.Table.TableName}_{column.ColumnName.Substring(column.ColumnName.LastIndexOf("_") + 1)}");

                    if (relIndex >= 0)
                    {
                        var relation = column.Table.ParentRelations[relIndex];

                        columnMapping[i] = e => parentRow.Field<int>(relation.ParentColumns[0]);
                    }
                }
                i++;
            }

            // BeginLoadData suspends notifications, index upkeep and constraints until
            // EndLoadData, which the finally block calls even on failure.
            table.BeginLoadData();
            try {
                foreach (var item in source) {
                    var id = getId(item);
                    if (id == 0) {
                        id = table.Rows.Count;
                    }
                    // Rows.Find needs a primary key on the table; a found row supplies fallback
                    // values, so columns without a mapping keep what was loaded earlier.
                    var existingRow = table.Rows.Find(id);
                    if (existingRow != null) {
                        data = existingRow.ItemArray;
                    } else {
                        data = new DataRow[table.Columns.Count];
                    }

                    if (hasSelfReferencing) {
                        var referenceId = (int)accessor[item, "Id"];
                        var typeName = (string)accessor[item, "__TypeName"];

                        idDictionary.Add((Table: table, Id: referenceId, Type: typeName), id);
                        typeDictionary.Add((Table: table, Id: id), typeName);
                    }

                    // A null mapping or null result falls back to the existing value, so a null
                    // property never clears a column already filled.
                    data = columnMapping.Select((f, index) => f?.Invoke(item) ?? data[index]).ToArray();
                    // With acceptChanges true, LoadDataRow updates the row with the same primary
                    // key or adds one, leaving it Unchanged.
                    existingRow = table.LoadDataRow(data, true);

                    // Child relations keyed on Id name their property after the last underscore of
                    // the relation name; a single object is wrapped in an array so it loads like a
                    // collection.
                    foreach (DataRelation relation in table.ChildRelations) {
                        if (relation.ParentColumns[0].ColumnName != "Id") {
                            continue;
                        }

                        var propertyName = relation.RelationName.Substring(relation.RelationName.LastIndexOf('_') + 1);

                        var childEntity = accessor[item, propertyName];
                        if (childEntity == null) {
                            continue;
                        }
                        if (!typeof(IEnumerable).IsAssignableFrom(accessor.GetMembers().Single(m => m.Name == propertyName).Type)) {
                            childEntity = new[] { childEntity };
                        }

                        rowsFilled += FillTable(relation.ChildTable, (IEnumerable)childEntity, existingRow, relation.ChildColumns[0], propertyName != "AllParents");
                    }
                    rowsFilled++;
                }
            }
            finally {
                table.EndLoadData();
            }

            return rowsFilled;
        }

        /// <summary>
        /// Replaces each non-null self-referencing value, an original Id, with the loaded id of the
        /// same table and type. A row of type A holding 17 gets 2 when idDictionary maps (table,
        /// 17, A) to 2. The indexers throw KeyNotFoundException when a row or referenced item was
        /// not recorded.
        /// </summary>
        private void UpdateSelfReferences() {
            foreach (var table in selfReferencingTables) {
                var selfReferencingColumns = from DataColumn c in table.Columns
                                             where c.ExtendedProperties.ContainsKey("SelfReferencingId")
                                             select c;
                foreach (var row in table.Rows.OfType<DataRow>()) {
                    var id = row.Field<int>("Id");
                    var type = typeDictionary[(table, id)];
                    foreach (var column in selfReferencingColumns) {
                        var referenceId = row.Field<int?>(column);
                        if (referenceId.HasValue) {
                            row.SetField(column, idDictionary[(table, referenceId.Value, type)]);
                        }
                    }

                    row.AcceptChanges();
                }
            }
        }

    }

}
