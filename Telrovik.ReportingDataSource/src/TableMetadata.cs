/*
 * Turns the annotations a reporting DataSet stores in a table's and its columns' extended
 * properties into typed settings: the entity type or SQL query that feeds the table, an optional
 * transformer instance, grouping fields, relation paths, parameter-source key and description
 * columns, and one Column object per column. The constructor parses everything eagerly and throws
 * InvalidOperationException when it finds no source type and no SQL, no transformer type, or no
 * parameter key column. Column.Factory picks a Column subclass from each column's "Function" and
 * "Expression" annotations.
 */
using Telrovik.DataModels.Base;
using Telrovik.Utils;
using FastMember;
using Fasterflect;
using Serialize.Linq.Extensions;
using Serialize.Linq.Nodes;
using Serialize.Linq.Serializers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Telrovik.ReportingDataSource
{
    internal class TableMetadata
    {
        /// <summary>
        /// GetRelationPaths starts at depth 0 and stops recursing only once depth exceeds this, so
        /// depth 11 still yields its paths and paths reach at most 12 segments; the cap also ends
        /// relation cycles.
        /// </summary>
        private const int maxRelationPathDepth = 10;

        public const string BaseTypeKey = "BaseType";
        public const string SqlQueryKey = "SqlQuery";
        public const string ParameterDataSourceKey = "DataSourceParameter";
        public const string TransformerKey = "Transformer";
        public const string TransformerArgumentsKey = "TransformerArgs";

        public TableMetadata(DataTable table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));
            Name = table.TableName;

            // Lookup order is the table's BaseType annotation, then the dataset's, then the table
            // name itself.
            string baseTypeName;
            if (table.ExtendedProperties.ContainsKey(BaseTypeKey)) baseTypeName = table.ExtendedProperties[BaseTypeKey].ToString();
            else if (table.DataSet.ExtendedProperties.ContainsKey(BaseTypeKey)) baseTypeName = table.DataSet.ExtendedProperties[BaseTypeKey].ToString();
            else baseTypeName = table.TableName;

            HasSqlQuery = table.ExtendedProperties.ContainsKey(SqlQueryKey);
            if (HasSqlQuery) SqlQuery = (string)table.ExtendedProperties[SqlQueryKey];

            // Matches a full or simple name; two loaded types with the same simple name in
            // different namespaces make SingleOrDefault throw.
            BaseType = AssemblyUtils.GetLoadedTypesDerived<EntityBase>().SingleOrDefault(t =>
                t.FullName == baseTypeName || t.Name == baseTypeName);
            // A table with an SQL query may have no entity type, so BaseType can be null only for
            // such tables.
            if (BaseType == null && !HasSqlQuery)
            {
                throw new InvalidOperationException("Für die Tabelle " + table.TableName +
                    " konnte kein passender Quelltyp identifiziert werden.");
            }

            if (table.ExtendedProperties.ContainsKey(TransformerKey))
            {
                var transformerName = table.ExtendedProperties[TransformerKey].ToString();
                var transformerType = AssemblyUtils.GetLoadedTypesDerived<ITableTransformer>()
                    .SingleOrDefault(t => t.FullName == transformerName);
                if (transformerType == null)
                {
                    throw new InvalidOperationException("Der Transformer " + transformerName +
                        " der Tabelle " + table.TableName + " konnte nicht gefunden werden.");
                }

                if (table.ExtendedProperties.ContainsKey(TransformerArgumentsKey))
                {
                    // "Name=Total; Fields={A, B}" gives keys "Name" and "Fields" with values
                    // "Total" and the array ["A","B"].
                    var args = table.ExtendedProperties[TransformerArgumentsKey].ToString()
                        .Split(';')
                        .Select(e => e.Split('='))
                        .ToDictionary(e => e[0].Trim(), e => FormatValue(e[1]));
                    // The constructor's parameter names must match the argument keys in the same
                    // order; Single throws if no constructor, or more than one, fits.
                    var ctorWithArgsRef = transformerType.GetConstructors()
                        .Single(c => c.GetParameters().Count() == args.Count() &&
                            c.GetParameters().Select(p => p.Name).SequenceEqual(args.Keys));
                    // Scalar values are strings converted to the parameter type, so "3" becomes 3
                    // for an int parameter.
                    var argsInOrder = ctorWithArgsRef.GetParameters()
                        .Select(e => Convert.ChangeType(args[e.Name], e.ParameterType))
                        .ToArray();
                    Transformer = (ITableTransformer)ctorWithArgsRef.Invoke(argsInOrder);
                } else
                    Transformer = (ITableTransformer)Activator.CreateInstance(transformerType);
            }

            // Each child relation except "<Table>_Items" becomes an extra column named by the
            // relation name minus the "<Table>_" prefix, so table "Order" with relation
            // "Order_Customer" gains column "Customer".
            var relatedFieldSubset = table.ChildRelations
                .OfType<DataRelation>()
                .Where(r => r.RelationName != table.TableName + "_Items")
                .Select(r => new FirstRowColumn(r.RelationName.Substring(table.TableName.Length + 1)));
            // NOTE: We assume that all relations in base tables are meant for subsequent grouping actions.
            Columns = table.Columns
                    .OfType<DataColumn>()
                    .Select(c => Column.Factory(c))
                    .Union(relatedFieldSubset)
                    .ToList();

            // TableProperties from Model ReportingDataSet Table TableName in Extension Section
            Properties = table.ExtendedProperties.Cast<DictionaryEntry>().ToDictionary(i => i.Key, i => i.Value);
            // Table grouping
            IsGrouping = Properties.ContainsKey("GroupFields");
            // "Region  Year" gives ["Region", "Year"], since empty entries are removed;
            // GroupFields stays null when not grouping.
            if (IsGrouping)
            {
                GroupFields = ((string)Properties["GroupFields"])
                    .Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            }

            // RelationPaths is a lazy iterator, so the paths are rebuilt on each enumeration.
            RelationPaths = GetRelationPaths(table, 0, maxRelationPathDepth);

            // Parameter source table
            IsParamSourceTable = table.ExtendedProperties.ContainsKey(TableMetadata.ParameterDataSourceKey);
            if (IsParamSourceTable)
            {
                // Unlike GroupFields, empty entries are kept here, so a double space yields an
                // empty parameter name.
                Parameters = ((string)table.ExtendedProperties[TableMetadata.ParameterDataSourceKey])
                    .Split(' ');
                // The role is lower-cased, so "Key" and "KEY" both match "key".
                var parameterFields = table.Columns.OfType<DataColumn>()
                    .Where(c => c.ExtendedProperties.ContainsKey("ParameterField"))
                    .Select(c => new
                    {
                        c.ColumnName,
                        ParameterField = ((string)c.ExtendedProperties["ParameterField"]).ToLower()
                    });
                // SingleOrDefault throws if two columns claim the same role.
                var keyColumn = parameterFields.SingleOrDefault(f => f.ParameterField == "key");
                var descriptionColumn = parameterFields.SingleOrDefault(f => f.ParameterField == "description");
                if (keyColumn == null)
                    throw new InvalidOperationException("Die Tabelle für den Berichtsparameter enthält keine Schlüsselspalte.");
                // Resolves the Column object built above by name; a relation column with the same
                // name would make Single throw.
                ParameterSourceKeyColumn = Columns.Single(c => c.Name == keyColumn.ColumnName);
                if (descriptionColumn != null)
                    ParameterSourceDescriptionColumn = Columns.Single(c => c.Name == descriptionColumn.ColumnName);
            }
        }

        /// <summary>
        /// "{a, b}" becomes the string array ["a", "b"] after dropping the first and last
        /// characters; any other value is returned trimmed.
        /// </summary>
        private static object FormatValue(string valueString)
        {
            valueString = valueString.Trim();
            if (valueString.StartsWith("{"))
            {
                var result = new List<string>();
                valueString.Substring(1, valueString.Length - 2).Split(',').ToList().ForEach(e => result.Add(e.Trim()));
                return result.ToArray();
            }
            return valueString;
        }

        public string Name { get; }
        public bool IsParamSourceTable { get; }
        public IEnumerable<string> Parameters { get; }
        public Column ParameterSourceKeyColumn { get; }
        public Column ParameterSourceDescriptionColumn { get; }
        public Type BaseType { get; }
        public bool HasSqlQuery { get; }
        public string SqlQuery { get; }
        public ITableTransformer Transformer { get; }
        public bool IsGrouping { get; }
        public IEnumerable<string> GroupFields { get; }
        public IDictionary<object, object> Properties { get; }
        public IEnumerable<string> RelationPaths { get; }
        /// <summary>
        /// Walks child relations depth-first and yields each path before its descendants:
        /// Order_Lines gives "Lines", then a Lines_Product relation below it gives "Lines.Product".
        /// </summary>
        private static IEnumerable<string> GetRelationPaths(DataTable table, int currentDepth, int maxDepth, string prefix = null)
        {
            foreach (DataRelation relation in table.ChildRelations)
            {
                // The "<Table>_" prefix is cut from the relation name, so "Order_Lines" gives
                // "Lines"; other names are cut after their first underscore.
                var currentRelationTableName = relation.RelationName.StartsWith(table.TableName + "_")
                    ? relation.RelationName.Substring(table.TableName.Length + 1)
                    : relation.RelationName.Substring(relation.RelationName.IndexOf("_") + 1);
                var currentPath = string.IsNullOrEmpty(prefix) ? currentRelationTableName : prefix + "." + currentRelationTableName;
                yield return currentPath;

                // Past the depth cap the path is still yielded, but its children are not visited.
                if (currentDepth > maxDepth)
                    continue;

                foreach (var childPath in GetRelationPaths(relation.ChildTable, currentDepth + 1, maxDepth, currentPath))
                    yield return childPath;
            }
        }
        public IEnumerable<Column> Columns { get; }

        /// <summary>
        /// DataColumn builder for defined functions and expressions
        /// </summary>
        public abstract class Column
        {
            /// <summary>
            /// Value-type columns that allow DBNull get a nullable type, so an int column becomes
            /// int?.
            /// </summary>
            protected Column(DataColumn column)
            {
                Name = column.ColumnName;
                if (column.AllowDBNull && column.DataType.IsValueType)
                    Type = typeof(Nullable<>).MakeGenericType(column.DataType);
                else
                    Type = column.DataType;
            }

            /// <summary>
            /// Leaves Type null; relation columns built this way have no data type.
            /// </summary>
            protected Column(string name)
            {
                Name = name;
            }

            public string Name { get; }
            public Type Type { get; protected set; }

            /// <summary>
            /// A column annotated with both Function and Expression becomes a FunctionColumn.
            /// </summary>
            public static Column Factory(DataColumn column)
            {
                if (column.ExtendedProperties.ContainsKey("Function")) return new FunctionColumn(column);
                if (column.ExtendedProperties.ContainsKey("Expression")) return new ExpressionColumn(column);
                return new FirstRowColumn(column);
            }
        }

        /// <summary>
        /// Plain Column Class for the first entry
        /// </summary>
        public class FirstRowColumn : Column
        {
            public FirstRowColumn(DataColumn column) : base(column)
            {
            }
            public FirstRowColumn(string name) : base(name)
            {

            }
        }
        /// <summary>
        /// Column for defined aggregation functions
        /// </summary>
        public class FunctionColumn : Column
        {
            public enum Function
            {
                None,
                Min,
                Max,
                Average,
                Sum
            }

            public FunctionColumn(DataColumn column) : base(column)
            {
                ColumnFunction = GetFunction((string)column.ExtendedProperties["Function"]);
            }

            public Function ColumnFunction { get; }

            /// <summary>
            /// Matches the enum name case-sensitively; an unknown name gives index -1, and
            /// ElementAt then throws ArgumentOutOfRangeException.
            /// </summary>
            private static Function GetFunction(string input)
            {
                var index = Array.IndexOf(Enum.GetNames(typeof(Function)), input);
                return Enum.GetValues(typeof(Function)).Cast<Function>().ElementAt(index);
            }
        }

        /// <summary>
        /// Column for serialized expressions which should be generated during dataset access
        /// </summary>
        public class ExpressionColumn : Column
        {
            public ExpressionColumn(DataColumn column) : base(column)
            {
                SerializedExpressionString = (string)column.ExtendedProperties["Expression"];
                // Deserializing here means a malformed expression string fails when the column is
                // built, not on first use.
                Type = Expression.ReturnType;
            }

            public string SerializedExpressionString { get; }
            /// <summary>
            /// Each access deserializes the XML again with Serialize.Linq and returns a new tree.
            /// </summary>
            public LambdaExpression Expression
            {
                get
                {
                    var xmlSerializer = new XmlSerializer();
                    var expressionNode = xmlSerializer.Deserialize<ExpressionNode>(SerializedExpressionString);
                    return (LambdaExpression)expressionNode.ToExpression();
                }
            }
            /// <summary>
            /// Lists distinct member names in first-seen order; for x.Customer.Name the outer
            /// member is seen first, giving "Name", then "Customer".
            /// </summary>
            public IEnumerable<string> Properties
            {
                get
                {
                    PropertyVisitor visitor = new PropertyVisitor();
                    return visitor.GetProperties(Expression.Body);
                }
            }

            private class PropertyVisitor : ExpressionVisitor
            {
                /// <summary>
                /// The list is shared across calls and cleared by GetProperties, so a returned list
                /// changes if the same visitor is reused.
                /// </summary>
                readonly IList<string> propertyNames = new List<string>();
                protected override Expression VisitMember(MemberExpression node)
                {
                    var name = node.Member.Name;
                    if (!propertyNames.Contains(name)) propertyNames.Add(name);
                    return base.VisitMember(node);
                }
                public IEnumerable<string> GetProperties(Expression expression)
                {
                    propertyNames.Clear();
                    Visit(expression);
                    return propertyNames;
                }
            }
        }
    }
}
