/*
 * Builds a report query for each database subtype of T by creating
 * ReportDataSourceBuilder<subtype> through reflection. When there is not exactly one query, it
 * merges their rows in memory. Rows are grouped by the table metadata's GroupFields values. A row
 * whose key was already seen is combined with the stored row into a new instance: Sum expression
 * columns are added and the others are copied from the stored row. Every per-subtype builder gets
 * the same anonymousTypes dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using Telrovik.DataModels.Base;
using Telrovik.Repository;

using Fasterflect;
using Telrovik.ReportingDataSource.Helpers;

namespace Telrovik.ReportingDataSource {

    internal class SplittedUnionDataSourceBuilder<T> : SplittedUnionDataSourceBuilder where T : EntityBase {

        /// <summary>
        /// Computed once per closed generic type.
        /// </summary>
        private static readonly Type[] subtypes = typeof(T).GetDatabaseTypes().ToArray();

        private readonly DataSourceReader reader;
        private readonly string baseTableName;
        private readonly IDictionary<Type, Type> anonymousTypes = new Dictionary<Type, Type>();

        public SplittedUnionDataSourceBuilder(DataSourceReader reader, string baseTableName) {
            this.reader = reader ?? throw new ArgumentNullException(nameof(reader));
            this.baseTableName = baseTableName ?? throw new ArgumentNullException(nameof(baseTableName));
        }

        public override IEnumerable BuildQuery(IDictionary<string, object> parameters, RepositoryProvider repositoryProvider, IDictionary<string, object> reportItems) {
            // The query is lazy, so Count() and the later enumeration each create the builders and
            // run BuildQuery again.
            var queries = from t in subtypes select GetBuilder(t, baseTableName, parameters, repositoryProvider, reportItems) into b select b.BuildQuery(true);
            // With several subtypes, or none, the rows go through Union; a single query is
            // returned unchanged.
            if (queries.Count() != 1) {
                return Union(queries);
            } else {
                return queries.Single();
            }
        }

        private IEnumerable Union(IEnumerable<IQueryable> queries) {
            // The element type and its single constructor come from the first query; values are
            // passed in GetProperties order, so the constructor must take one argument per
            // property in that order.
            var type = queries.FirstOrDefault()?.ElementType;
            var constructor = type?.GetConstructors().Single();
            var propertyNames = type?.GetProperties().Select(p => p.Name).ToArray();
            var table = reader.BaseTablesMetadata[baseTableName];
            // Without group fields every key is an empty array, so all rows merge into one.
            var groupProperties = table.GroupFields?.ToArray() ?? new string[0];
            var result = new Dictionary<object[], object>(new ArrayEqualityComparer());
            var expressions = table.Columns.OfType<TableMetadata.ExpressionColumn>().ToDictionary(k => k.Name, GetExpressionType);

            object[] GetGroupKey(object item) {
                var key = new object[groupProperties.Length];
                for (var i = 0; i < groupProperties.Length; i++) {
                    key[i] = item.TryGetValue(groupProperties[i]);
                }
                return key;
            }

            foreach (var query in queries) {
                foreach (var item in query) {
                    var key = GetGroupKey(item);
                    // A merged row replaces the stored one, so sums accumulate: amounts 10, 5 and
                    // 2 under one key end as 17.
                    if (result.TryGetValue(key, out var existingItem)) {
                        var parameters = new object[propertyNames.Length];
                        var i = 0;
                        foreach (var propertyName in propertyNames) {
                            if (expressions.TryGetValue(propertyName, out var expressionType)) {
                                if (expressionType == ExpressionType.Sum) {
                                    parameters[i++] = Add(existingItem, item, propertyName);
                                } else {
                                    throw new NotImplementedException();
                                }
                            } else {
                                parameters[i++] = existingItem.GetPropertyValue(propertyName);
                            }
                        }
                        result[key] = constructor.Invoke(parameters);
                    } else {
                        result.Add(key, item);
                    }
                }
            }

            if (type != null) {
                var ofTypeMethodInfo = typeof(Enumerable).Method("OfType", Flags.Static | Flags.Public);
                // Enumerable.OfType is called with the element type so the result is typed; with
                // no queries an empty object array is returned.
                return (IEnumerable)ofTypeMethodInfo.MakeGenericMethod(type).Invoke(null, new[] { result.Values });
            } else {
                return new object[0];
            }
        }

        private static object Add(object a, object b, string propertyName) {
            // dynamic resolves + from the runtime types of both values, so both must support
            // addition.
            return (a.GetPropertyValue(propertyName) as dynamic) + b.GetPropertyValue(propertyName);
        }

        private static ExpressionType GetExpressionType(TableMetadata.ExpressionColumn column) {
            // Only expression bodies that call a method named Sum are recognized.
            if (column.Expression.Body is MethodCallExpression methodCall && methodCall.Method.Name == "Sum") {
                return ExpressionType.Sum;
            } else {
                throw new NotImplementedException();
            }
        }

        private ReportDataSourceBuilder GetBuilder(Type databaseType, string baseTableName, IDictionary<string, object> parameters, RepositoryProvider repositoryProvider, IDictionary<string, object> reportItems) {
            // The argument order must match the single non-public instance constructor of
            // ReportDataSourceBuilder<>; typeof(T) is passed as well as the subtype.
            var builderParameters = new object[] { reader, baseTableName, parameters, reportItems, typeof(T), anonymousTypes, repositoryProvider };
            var builderConstructor = typeof(ReportDataSourceBuilder<>).MakeGenericType(databaseType).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic).Single();
            return (ReportDataSourceBuilder)builderConstructor.Invoke(builderParameters);
        }

        private enum ExpressionType {
            None,
            Sum,
        }

        /// <summary>
        /// Compares keys element by element; GetHashCode skips null elements, so [null, 1] and [1,
        /// null] share a hash yet differ under Equals.
        /// </summary>
        private class ArrayEqualityComparer : EqualityComparer<object[]> {
            public override bool Equals(object[] x, object[] y) {
                return x.SequenceEqual(y);
            }

            public override int GetHashCode(object[] obj) {
                unchecked {
                    var hashCode = 187359281;
                    foreach (var o in obj.Where(o => o != null)) {
                        hashCode = hashCode * -1521134294 + o.GetHashCode();
                    }
                    return hashCode;
                }
            }
        }
    }

    /// <summary>
    /// Non-generic base so callers can hold a builder without naming T.
    /// </summary>
    internal abstract class SplittedUnionDataSourceBuilder {
        public abstract IEnumerable BuildQuery(IDictionary<string, object> parameters, RepositoryProvider repositoryProvider, IDictionary<string, object> reportItems);
    }
}
