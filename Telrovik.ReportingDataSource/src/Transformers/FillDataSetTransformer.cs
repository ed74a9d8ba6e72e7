/*
 * Pads a DataTable so that, within each set of rows sharing the outer-group values, every subgroup
 * sharing the inner-group values has as many rows as the largest subgroup. Transform seeds nextId
 * from the existing Ids and groups twice through GroupBy. FillWithEmptyRows then adds padding rows
 * built by AddEmptyRows, and OnAfterTransform runs last for subclasses. GroupBy builds a key type
 * at run time plus a compiled lambda that reads the listed columns from each DataRow, or a
 * property of a column's value for a dotted path. Padding rows carry the group's key values, true
 * in the indicator column and defaults elsewhere.
 */
namespace Telrovik.ReportingDataSource.Transformers
{
    using Telrovik.Utils;
    using Telrovik.Utils.AnonymousTypes;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    public class FillDataSetTransformer : ITableTransformer
    {
        /// <summary>
        /// The open generic DataRowExtensions.Field&lt;T&gt;(DataRow, string), closed per column
        /// type when building group keys.
        /// </summary>
        private static readonly MethodInfo method = typeof(DataRowExtensions).GetMethod("Field", new Type[] { typeof(DataRow), typeof(string) });
        /// <summary>
        /// Name of the column set to true on padding rows.
        /// </summary>
        private readonly string indikator;
        /// <summary>
        /// Grouping paths; a dotted path such as Periode.Year groups by a property of the column's
        /// value.
        /// </summary>
        private readonly string[] outerGroup;
        private readonly string[] innerGroup;
        /// <summary>
        /// Next Id given to a padding row; incremented once per added row.
        /// </summary>
        protected int nextId;

        public FillDataSetTransformer(string indikator, string[] outerGroup, string[] innerGroup)
        {
            this.indikator = indikator;
            this.outerGroup = outerGroup;
            this.innerGroup = innerGroup;
        }

        public virtual void Transform(DataTable dataTable, IDictionary<string, object> reportParameters)
        {
            // Starts one above the highest Id, or at 1 for an empty table. For example, Ids 3, 7,
            // 9 give 10.
            nextId = dataTable.Rows.Count == 0 ? 1 : (int)dataTable.Compute("Max(Id) + 1", null);
            // Enumerable.GroupBy reads all source rows on first enumeration, before any padding
            // row is added.
            var outerGroups = GroupBy(dataTable, dataTable.AsEnumerable(), outerGroup);
            CreateInnerGroupsAndFillWithEmptyRows(dataTable, outerGroups);

            OnAfterTransform(dataTable, reportParameters);
        }

        protected virtual void OnAfterTransform(DataTable dataTable, IDictionary<string, object> reportParameters)
        {
        }

        private void CreateInnerGroupsAndFillWithEmptyRows(DataTable dataTable, IEnumerable<IGrouping<object, DataRow>> outerGroups)
        {
            foreach (var outerGroup in outerGroups)
            {
                var innerGroups = GroupBy(dataTable, outerGroup, innerGroup);
                // Every outer group has at least one row, so Max always has input.
                var maxRows = innerGroups.Max(g => g.Count());
                FillWithEmptyRows(dataTable, innerGroups, maxRows);
            }
        }

        protected virtual void FillWithEmptyRows(DataTable dataTable, IEnumerable<IGrouping<object, DataRow>> innerGroups, int maxRows)
        {
            // Groups already at maxRows are skipped.
            foreach (var group in innerGroups.Where(g => g.Count() < maxRows))
            {
                FillGroupWithEmptyRows(dataTable, maxRows, group);
            }
        }

        protected void FillGroupWithEmptyRows(DataTable dataTable, int maxRows, IGrouping<object, DataRow> group)
        {
            // Copies every column of the group's first row so padding rows share its key values.
            // Passing the current count means only the shortfall is added.
            AddEmptyRows(dataTable, maxRows, dataTable.Columns.OfType<DataColumn>().ToDictionary(c => c.ColumnName, c => group.First()[c]), group.Count());
        }

        protected void AddEmptyRows(DataTable dataTable, int maxRows, IDictionary<string, object> values, int groupCount)
        {
            // Only the column part of each path is used, so Periode.Year copies the whole Periode
            // value.
            string[] groupColumns = innerGroup.Concat(outerGroup)
                .Select(e => e.Split('.')[0]).ToArray()
            ;
            var idOrdinal = dataTable.Columns["Id"].Ordinal;
#nullable disable
            // Builds one template row. Group columns take their value from values, and the
            // indicator column is true. Columns outside the primary key that disallow DBNull get
            // an empty string or a default instance of their type. Every other column is null.
            object[] emptyRow = dataTable.Columns.OfType<DataColumn>().Select(c =>
            {
                if (groupColumns.Contains(c.ColumnName))
                {
                    return values[c.ColumnName];
                }
                if (c.ColumnName == indikator)
                {
                    return true;
                }
                if (!c.AllowDBNull && !dataTable.PrimaryKey.Contains(c))
                {
                    if (c.DataType == typeof(string))
                    {
                        return string.Empty;
                    }
                    return Activator.CreateInstance(c.DataType);
                }
                return null;
            }).ToArray();
#nullable restore
            // Adds maxRows minus groupCount rows. For example, groupCount 2 and maxRows 5 adds
            // three rows with Ids nextId to nextId+2. Rows.Add copies the array, so only Id
            // differs between the added rows.
            for (var i = groupCount; i < maxRows; i++)
            {
                emptyRow[idOrdinal] = nextId++;
                dataTable.Rows.Add(emptyRow);
            }
        }

        /// <summary>
        /// Returns a detached row in which each column that disallows DBNull holds a default
        /// instance of its type; the row is not added to the table.
        /// </summary>
        protected DataRow GetEmptyRow(DataTable dataTable)
        {
            var row = dataTable.NewRow();
            foreach (var column in dataTable.Columns.Cast<DataColumn>().Where(c => !c.AllowDBNull))
            {
                row[column.ColumnName] = Activator.CreateInstance(column.DataType);
            }
            return row;
        }

#nullable disable
        /// <summary>
        /// Creates a key type with one property per path, named by the path itself, and compiles a
        /// lambda row =&gt; new key(...) whose arguments come from GetGroupExpression. Because the
        /// key type exists only at run time, Enumerable.GroupBy&lt;DataRow, key&gt; is invoked
        /// through reflection. The cast to object-keyed groupings relies on IGrouping's covariant
        /// key.
        /// </summary>
        protected static IEnumerable<IGrouping<object, DataRow>> GroupBy(DataTable dataTable, IEnumerable<DataRow> dataRows, string[] orderBy)
        {
            var groupType = AnonymousTypeUtils.CreateType(orderBy.ToPropertyDefinitions(propertyName => propertyName, n => GetColumnType(dataTable, n)));
            var param = Expression.Parameter(typeof(DataRow));
            // Each key property gets an expression that reads its column as the column's base
            // type, made nullable where the column allows DBNull.
            var bindings = orderBy.ToDictionary(groupType.GetProperty, v => GetGroupExpression(param, v, GetBasePropertyColumnType(dataTable, v)));
            var classInit = Expression.Lambda(
                Expression.New(groupType.GetConstructors()[0], bindings.Values, bindings.Keys.ToArray()),
                param
            );
            Expression<Action> groupByCall = () => dataRows.GroupBy((Func<DataRow, bool>)null);
            MethodInfo genericGroupBy = AssemblyUtils.GetGenericMethod(groupByCall);
            return (IEnumerable<IGrouping<object, DataRow>>)genericGroupBy
                .MakeGenericMethod(typeof(DataRow), groupType)
                .Invoke(null, new object[] { dataRows, classInit.Compile() })
            ;
        }
#nullable restore

        /// <summary>
        /// Type passed to Field&lt;T&gt; for the column named by the first path segment. A
        /// value-type column that allows DBNull is wrapped, for example DateTime becomes DateTime?,
        /// so a DBNull cell yields null.
        /// </summary>
        private static Type GetBasePropertyColumnType(DataTable dataTable, string path)
        {
            var pathComponents = path.Split(new[] { '.' }, 2);
            var column = dataTable.Columns.Cast<DataColumn>().Single(c => c.ColumnName == pathComponents[0]);
            Type type = column.DataType;
            if (!column.AllowDBNull || IsNullable(type))
            {
                return type;
            }
            return typeof(Nullable<>).MakeGenericType(type);
        }

        /// <summary>
        /// Type of the key property. For a plain path it is the column type. For a path like
        /// Periode.Year it is the type of Year on the column's underlying type. Either is made
        /// nullable by the same rule, for example int? when Periode allows DBNull.
        /// </summary>
        private static Type GetColumnType(DataTable dataTable, string path)
        {
            var pathComponents = path.Split(new[] { '.' }, 2);
            var column = dataTable.Columns.Cast<DataColumn>().Single(c => c.ColumnName == pathComponents[0]);
            Type baseType = column.DataType;
            if (pathComponents.Length > 1)
            {
                baseType = Nullable.GetUnderlyingType(column.DataType) ?? baseType;
                var type = baseType.GetPropertyType(pathComponents[1]);
                if (!column.AllowDBNull || IsNullable(type))
                {
                    return type;
                }
                return typeof(Nullable<>).MakeGenericType(type);
            }
            if (!column.AllowDBNull || IsNullable(baseType))
            {
                return baseType;
            }
            return typeof(Nullable<>).MakeGenericType(baseType);
        }

        /// <summary>
        /// True for reference types and for Nullable&lt;T&gt;.
        /// </summary>
        private static bool IsNullable(Type type) => !type.IsValueType || Nullable.GetUnderlyingType(type) is not null;

        /// <summary>
        /// Produces row.Field&lt;T&gt;(column), optionally followed by one property access; only
        /// the first two path segments are used.
        /// </summary>
        private static Expression GetGroupExpression(ParameterExpression instance, string propertyName, Type propertyType)
        {
            var pathComponents = propertyName.Split('.');
            Expression e = Expression.Call(method.MakeGenericMethod(new Type[] { propertyType }), instance, Expression.Constant(pathComponents[0]));
            // For a nullable column value the property is read only when HasValue is true,
            // otherwise the result is null of the nullable property type. For example,
            // Periode.Year becomes HasValue ? (int?)Value.Year : null.
            if (pathComponents.Count() > 1 && Nullable.GetUnderlyingType(propertyType) is not null)
            {
                var p = e.Property(nameof(Nullable<int>.Value)).Property(pathComponents[1]);
                var t = typeof(Nullable<>).MakeGenericType(p.Type);
                return Expression.Condition(
                    e.Property(nameof(Nullable<int>.HasValue)),
                    Expression.Convert(p, t),
                    Expression.Constant(null, t),
                    t
                );
            }
            return pathComponents.Count() > 1 ? e.Property(pathComponents[1]) : e;
        }
    }
}
